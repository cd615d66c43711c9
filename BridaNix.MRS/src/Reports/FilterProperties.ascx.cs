using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.HelperClasses.Reporting;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;

namespace BridaNix.MRS.Reports
{
  /// <summary>
  /// ascx Reports/FilterProperties.ascx.cs
  /// This is the control which will handle the viewing, deletion, and creating of report filters for a report
  /// </summary>
  public class FilterProperties : System.Web.UI.UserControl
  {
    protected DropDownList FilterList;
    protected Label FilterTypeValue;

    /// <summary>
    /// Gets or sets the type of report whose filter options are listed.
    /// </summary>
    /// <value>The type of the filter.</value>
    public FilterTypes ShowFilter
    {
      get
      {
        // The report type is kept in a label's text, so it survives postbacks through view state;
        // the parse ignores case.
        return (FilterTypes)Enum.Parse(typeof(FilterTypes), FilterTypeValue.Text, true);
      }
      set
      {
        FilterTypeValue.Text = value.ToString();

        // Clear list
        string selValue = FilterList.SelectedValue;
        bool stillItems = true;
        FilterList.Items.Clear();

        // Add default item
        FilterList.Items.Add(GlobalStrings.NoFilterSelected, "");

        // Add department filter options
        if (value == FilterTypes.Departments || value == FilterTypes.DepartmentsAndGroups || value == FilterTypes.All)
        {
          // Adds a separator before each section that follows one with entries; the flag is reset
          // so an empty section adds no second separator.
          if (stillItems)
            FilterList.Items.Add("----------------------", "");
          stillItems = false;

          List<DepartmentEntity> depList = Data.Caching.DepartmentCache.GetAll();
          // System administrators see every department; other users only their own.
          if (UserHelper.ManagementUser.IsSysAdmin == false)
            depList = Data.Caching.DepartmentCache.GetByUser(UserHelper.ManagementUser.UserID);

          foreach (DepartmentEntity dep in depList)
          {
            stillItems = true;
            FilterList.Items.Add(String.Format(Strings.Reports.Controls.FilterProperties.FilterDept, TranslationHelper.GetTranslation(dep.DisplayName)), "D" + dep.DepartmentID);
          }
        }

        // Add Group filter options
        if (value == FilterTypes.Groups || value == FilterTypes.DepartmentsAndGroups || value == FilterTypes.GroupsAndAgents || value == FilterTypes.All)
        {
          if (stillItems)
            FilterList.Items.Add("----------------------", "");
          stillItems = false;

          List<GroupEntity> groupList = Data.Caching.GroupCache.GetAll(false);
          if (UserHelper.ManagementUser.IsSysAdmin == false)
            groupList = new List<GroupEntity>(Data.Caching.GroupCache.GetByUser(UserHelper.ManagementUser.UserID));

          foreach (GroupEntity group in groupList)
          {
            stillItems = true;
            DepartmentEntity dept = Data.Caching.DepartmentCache.Get(group.DepartmentID);
            FilterList.Items.Add(String.Format(Strings.Reports.Controls.FilterProperties.FilterGroup, TranslationHelper.GetTranslation(dept.DisplayName), TranslationHelper.GetTranslation(group.GroupName)), "G" + group.GroupID);
          }
        }

        // Add agent list for Chat and Ticket report filters
        if ((value == FilterTypes.Agents || value == FilterTypes.GroupsAndAgents || value == FilterTypes.All) && UserHelper.ManagementUser.IsSysAdmin)
        {
          if (stillItems)
            FilterList.Items.Add("----------------------", "");
          stillItems = false;

          List<UserEntity> userList = Data.Caching.UserCache.GetAllAgents();

          foreach (UserEntity user in userList)
          {
            string disp = user.UserName;
            // Falls back to the user name when the display name is blank or only spaces.
            if (user.DisplayName.Trim().Length > 0)
              disp = user.DisplayName;
            FilterList.Items.Add(String.Format(Strings.Reports.Controls.FilterProperties.FilterAgent, disp), "A" + user.UserID);
          }
        }

        // Setting a value that is no longer in the rebuilt list raises an exception in a standard
        // DropDownList.
        if (FilterList.Items.FindByValue(selValue) != null)
          FilterList.SelectedValue = selValue;
      }
    }
    /// <summary>
    /// Gets or sets the selected filter value for this report filter.
    /// </summary>
    /// <value>The filter selected value.</value>
    public String FilterSelectedValue
    {
      get { return FilterList.SelectedValue; }
      set { FilterList.SelectedValue = value; }
    }
    /// <summary>
    /// Gets or sets the selected filter index for this report filter.
    /// </summary>
    /// <value>The filter selected index.</value>
    public int FilterSelectedIndex
    {
      get { return FilterList.SelectedIndex; }
      set { FilterList.SelectedIndex = value; }
    }

    /// <summary>
    /// Handles the Load event of the Page control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
      
    }

    /// <summary>
    /// Gets the global string.
    /// </summary>
    /// <param name="p">The p.</param>
    /// <returns>The global string</returns>
    private string GlobalString(string p)
    {
      return ResourceManager.GetGlobalResourceString(p);
    }
  }
}
