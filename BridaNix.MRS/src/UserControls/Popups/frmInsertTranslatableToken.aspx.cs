/*
 * Lists every translatable string in a grid sorted by its text, with whether it is partially or
 * fully translated, and hands a chosen string back to the client. Page_Load takes one of two
 * paths. With an id in the query string, it loads that entity and registers a script that calls
 * the client-side SetTokenResult with its text. Otherwise, on the first request only, LoadGrid
 * binds rows built by GetSortedTokens, and its URL column links back to this page with that id.
 */
namespace BridaNix.MRS.UserControls.Popups
{
  using System;
  using System.Collections.Generic;
  using System.Web;
  using EvbeDex.HyperControls;
  using BridaNix.Data;
  using BridaNix.MRS.HelperClasses;

  /// <summary>
  /// User control to allow the insert of tokens
  /// </summary>
  public partial class frmInsertTranslatableToken : CustomPage
  {
    /// <summary>
    /// Event handler for page load event
    /// </summary>
    /// <param name="sender">Calling object</param>
    /// <param name="e">Event arguments</param>
    protected void Page_Load(object sender, EventArgs e)
    {
      this.AddNoCacheHeadItems();
      this.PopupStyle = PopupType.SmallAutoSize;

      if (Request.QueryString["id"] != null)
      {
        // int.Parse throws FormatException when id is not integer text.
        int tmpID = int.Parse(Request.QueryString["id"]);
        TranslatableStringEntity tmpTS = TranslatableStringEntity.Get(tmpID);
        string tmpValue = tmpTS.TranslatableString;
        // JavaScriptStringEncode escapes quotes and backslashes so the text stays inside the
        // single-quoted literal; e.g. O'Neil becomes O\'Neil.
        string script = "SetTokenResult('" + HttpUtility.JavaScriptStringEncode(tmpValue) + "');";
        this.ClientScript.RegisterStartupScript(this.GetType(), "InsertTokenAndClose1", script, true);
      }
      else
      {
        if (!IsPostBack)
        {
          LoadGrid();
        }
      }
    }

    #region Private Methods

    private void LoadGrid()
    {
      SortedList<string, GridItem> tmpSorted = GetSortedTokens();

      this.HyperGrid1.Columns = new List<HGDataColumn>()
      {
        new HGUrlColumn("TranslatableStringID", "~/UserControls/Popups/frmInsertTranslatableToken.aspx?id={0}"),
        new HGDataColumn("TranslatableValue", GlobalStrings.TokenName),
        new HGDataColumn("Status", GlobalStrings.Status)
      };

      // The URL column's format points back at this page with ?id={0}, so following it takes the
      // id branch of Page_Load.
      this.HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)this.HyperGrid1.Columns[0];

      List<GridItem> tmpList = new List<GridItem>();
      // Copies the values out in key order, so the grid rows appear sorted by string text.
      foreach (KeyValuePair<string, GridItem> pair in tmpSorted)
      {
        tmpList.Add(pair.Value);
      }

      this.HyperGrid1.QuickBind<GridItem>(tmpList);
    }

    private SortedList<string, GridItem> GetSortedTokens()
    {
      SortedList<string, GridItem> tmpList = new SortedList<string, GridItem>();

      List<TranslatableStringEntity> tmpTransStrings = TranslatableStringEntity.GetAll();
      foreach (TranslatableStringEntity ts in tmpTransStrings)
      {
        string tmpStatus = string.Empty;

        // Fully translated is checked second so it overrides partial; a string with neither gets
        // an empty status.
        if (ts.HasTranslations)
        {
          tmpStatus = GlobalStrings.PartiallyTranslated;
        }

        if (ts.IsCompletelyTranslated)
        {
          tmpStatus = GlobalStrings.FullyTranslated;
        }

        GridItem gi = new GridItem();
        gi.Status = tmpStatus;
        gi.TranslatableStringID = ts.TranslatableStringID;
        gi.TranslatableValue = ts.TranslatableString;

        // SortedList.Add throws ArgumentException if two entities have the same text.
        tmpList.Add(ts.TranslatableString, gi);
      }

      return tmpList;
    }

    #endregion

    private class GridItem
    {
      public int TranslatableStringID { get; set; }

      public string TranslatableValue { get; set; }

      public string Status { get; set; }
    }
  }
}
