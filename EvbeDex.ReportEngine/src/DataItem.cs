/*
 * Describes a set of report columns as parallel lists, where index i in Column, ColType,
 * FormatString, Align, DashOnNull, Visible, ImageUrl and Title all describe the same column.
 * LoadColumnString joins the column names into one comma-separated string. FilterVisibleItems
 * builds a new item that keeps only the entries whose Visible flag is true. A caller that adds or
 * removes an entry in one list must do the same in the others.
 */
using System.Collections.Generic;

public class DataItem
{
    #region Properties
    private string guidValue;
    public string GUIDValue
    {
        get { return guidValue; }
        set { guidValue = value; }
    }

    /// <summary>
    /// Built up by LoadColumnString; it has no accessor and FilterVisibleItems does not copy it.
    /// </summary>
    private string columnString;

    private string friendlyName;
    public string FriendlyName
    {
        get { return friendlyName; }
        set { friendlyName = value; }
    }

    private string queryName;
    public string QueryName
    {
        get { return queryName; }
        set { queryName = value; }
    }

    private List<string> column;
    public List<string> Column
    {
        get { return column; }
        set { column = value; }
    }

    private List<string> colType;
    public List<string> ColType
    {
        get { return colType; }
        set { colType = value; }
    }
    private List<string> formatString;
    public List<string> FormatString
    {
        get { return formatString; }
        set { formatString = value; }
    }
    private List<string> align;
    public List<string> Align
    {
        get { return align; }
        set { align = value; }
    }
    private List<bool> dashOnNull;
    public List<bool> DashOnNull
    {
        get { return dashOnNull; }
        set { dashOnNull = value; }
    }

    private List<bool> visible;
    public List<bool> Visible
    {
        get { return visible; }
        set { visible = value; }
    }
    private List<string> imageUrl;
    public List<string> ImageUrl
    {
        get { return imageUrl; }
        set { imageUrl = value; }
    }
    private List<string> title;
    public List<string> Title
    {
        get { return title; }
        set { title = value; }
    }
    #endregion
    #region Constructors

    /// <summary>
    /// Every list starts empty rather than null, so callers can Add at once.
    /// </summary>
    public DataItem()
    {
        guidValue = "";
        columnString = "";
        friendlyName = "";
        queryName = "";
        column = new List<string>();
        colType = new List<string>();
        formatString = new List<string>();
        align = new List<string>();
        dashOnNull = new List<bool>();
        visible = new List<bool>();
        imageUrl = new List<string>();
        title = new List<string>();
    }

    #endregion
    #region Methods

    /// <summary>
    /// Appends each name and a comma to the stored string, so a new item with columns A and B
    /// returns "A,B," with a trailing comma.
    /// </summary>
    public string LoadColumnString()
    {
        foreach (string col in column)
        {
            columnString += col + ",";
        }
        return columnString;
    }

    public DataItem FilterVisibleItems()
    {
        DataItem newDataItems = new DataItem();
        newDataItems.guidValue = guidValue;
        newDataItems.friendlyName = friendlyName;
        newDataItems.queryName = queryName;

        // The loop length comes from Visible, so every other list needs at least as many entries
        // or the indexing throws; Visible [true, false, true] keeps entries 0 and 2.
        for (int i = 0; i < visible.Count; i++)
        {
            if (visible[i])
            {
                newDataItems.visible.Add(visible[i]);
                newDataItems.column.Add(column[i]);
                newDataItems.colType.Add(colType[i]);
                newDataItems.formatString.Add(formatString[i]);
                newDataItems.align.Add(align[i]);
                newDataItems.dashOnNull.Add(dashOnNull[i]);
                newDataItems.imageUrl.Add(imageUrl[i]);
                newDataItems.title.Add(title[i]);
            }
        }

        return newDataItems;
    }

    #endregion
}
