/*
 * Edits one Who's On filter and its list of conditions, keeping both in a session that lives
 * across trips to the condition editor page. On the first request the session is either loaded
 * from the filter named by the filterId query value, or reused when an sguid query value shows a
 * return from the condition page. Add and Edit copy the form into the session and then redirect to
 * the condition page. Delete and paging work only on the session copy. Save validates the form,
 * writes the filter and then its conditions to the database, and returns to the filter list, while
 * Cancel drops the session.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.WhosOn;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Translation;
using EvbeDex.HyperControls;
using EvbeDex.MasterPages.V5;
using EvbeDex.Web;

using ButtonBarIcon = EvbeDex.Web.Controls.ButtonBarIcon;
using ButtonBarEditIcon = EvbeDex.Web.Controls.ButtonBarEditIcon;
using ButtonBarDeleteIcon = EvbeDex.Web.Controls.ButtonBarDeleteIcon;

namespace BridaNix.MRS.Settings
{
    public partial class frmWhosOnFilter : SessionPage<WhosOnFilterEntity, WhosOnFilterConditionEntity>
    {
        /// <summary>
        /// Holds the filter loaded for EditFilterID, or a new empty entity when no ID was given.
        /// </summary>
        private WhosOnFilterEntity _filter = new WhosOnFilterEntity();

        public enum ModeType
        {
            Add,
            Edit,
        }

        /// <summary>
        /// Gives client script a postback reference to btnEdit, so running it raises btnEdit_Click
        /// on the server.
        /// </summary>
        public string EditButtonPostbackScript
        {
            get { return ClientScript.GetPostBackEventReference(btnEdit, ""); }
        }

        /// <summary>
        /// Session Filter Entity
        /// </summary>
        public WhosOnFilterEntity Filter
        {
            // Loads the stored filter at most once per page instance, and only when EditFilterID
            // is positive; otherwise the blank entity from the field is returned, so a new filter
            // starts empty.
            get
            {
                if (EditFilterID > 0 && !hasCheckedFilter)
                {
                    _filter = WhosOnFilterEntity.Get(EditFilterID);
                    hasCheckedFilter = true;
                }
                return _filter;
            }
            set
            {
                // The assigned value is ignored; any assignment replaces the cached filter with a
                // new empty entity.
                _filter = new WhosOnFilterEntity();
            }
        }

        /// <summary>
        /// Set per page instance, so the stored filter is fetched again on each request that reads
        /// Filter.
        /// </summary>
        private bool hasCheckedFilter = false;

        /// <summary>
        /// The ID of the currently edited Filter
        /// </summary>
        public int EditFilterID
        {
            // ViewState wins over the query string, so a value set after a save survives later
            // postbacks. For example, ?filterId=12 gives 12, while a missing or non-numeric value
            // such as ?filterId=abc gives -1. Either result is cached in ViewState.
            get
            {
                if (this.ViewState["EditFilterID"] != null)
                    return (int)this.ViewState["EditFilterID"];

                int id = -1;
                int val;

                string value = Request.QueryString["filterId"];
                if (!String.IsNullOrEmpty(value))
                {
                    if (int.TryParse(value, out val))
                    {
                        id = val;
                    }
                }
                this.ViewState["EditFilterID"] = id;
                return id;
            }

            set
            {
                this.ViewState["EditFilterID"] = value;
            }
        }


        public string VPath
        {
            get { return WebPath.VirtualAppPath; }
        }

        /// <summary>
        /// Property that stores the current page number in a session variable
        /// </summary>
        private int SavedPageNum
        {
            // Kept in the user's session rather than in ViewState, so it is shared by every
            // request in that session; it falls back to 0, the first page, when unset.
            get
            {
                if (Session["LastWhosOnFilterConditionSavedPageNum"] == null)
                {
                    return 0;
                }
                else
                {
                    return (int)Session["LastWhosOnFilterConditionSavedPageNum"];
                }
            }
            set
            {
                Session["LastWhosOnFilterConditionSavedPageNum"] = value;
            }
        }

        public string FooterID
        {
            get
            {
                // The cast requires the master page to be of type Inner; any other master throws
                // InvalidCastException.
                return ((Inner)Master).FooterClientID;
            }
        }

        /// <summary>
        /// Commits a session to the database
        /// </summary>
        public override void CommitSession()
        {
            // The filter is saved first so that a new filter has its FilterID before the
            // conditions are stamped with it below.
            this.SessionInstance.Save();

            foreach (KeyValuePair<int, WhosOnFilterConditionEntity> condition in this.SessionChildren)
            {
                // Conditions deleted in the session are removed from the database by ConditionID
                // only if they were stored before; ones that were both added and deleted in the
                // session are skipped.
                if (condition.Value.SessionNew == false && condition.Value.SessionDeleted == true)
                {
                    WhosOnFilterConditionEntity.DeleteFilterCondition(condition.Value.ConditionID);
                }
                else if (condition.Value.SessionDeleted == false)
                {
                    // Every surviving condition, new or existing, is tied to the parent filter
                    // before it is saved.
                    condition.Value.FilterID = this.SessionInstance.FilterID;
                    condition.Value.Save();
                }
            }
            base.CommitSession();
        }

        public override void LoadSessionChildren(WhosOnFilterEntity entity)
        {
            // Each stored condition of the filter is added as a session child, so later grid and
            // commit code sees it.
            foreach (WhosOnFilterConditionEntity condition in WhosOnFilterConditionEntity.GetByFilterID(entity.FilterID))
            {
                base.AddChild(condition, false);
            }

            base.LoadSessionChildren(entity);
        }

        /// <summary>
        /// Copies the form into the session entity; a brand selection of "none" leaves BrandID
        /// null, otherwise the selected integer is used.
        /// </summary>
        public override void SaveSession()
        {
            base.SessionInstance.FilterName = txtFilterName.Text;
            int? brandID = null;
            if(!ddlBrand.SelectedValue.EqualsInvariant("none"))
            {
                brandID = ddlBrand.SelectedValueInt;
            }
            base.SessionInstance.BrandID = ddlBrand.SelectedValueInt;
            base.SessionInstance.BrandID = brandID;
            base.SessionInstance.IsEnabled = chkFilterEnabled.Checked;
            base.SaveSession();
        }

        protected override void OnInit(EventArgs e)
        {
            // Handlers are wired before base.OnInit so they are in place for this request's
            // postback events.
            RefreshHiddenField.Click += new System.EventHandler(RefreshHiddenField_Click);
            btnAdd.Click += new EventHandler(btnAdd_Click);
            btnDelete.Click += new System.EventHandler(btnDelete_Click);
            btnSave.Click += new System.EventHandler(btnSave_Click);
            btnEdit.Click += new EventHandler(btnEdit_Click);
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            HyperPager1.PageChanged += new HyperPager.PageChangedEventHandler(HyperPager1_PageChanged);
            base.OnInit(e);
            // Links the tab strip to MP1 by UniqueID, so selecting a tab switches the matching
            // page view.
            TabStrip.MultiPageID = MP1.UniqueID;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The context menu, title and page size are set on every request; the session and form
            // loading below happen only on the first GET.
            ShowGridFooter = true;
            HyperContextMenu1.CreateMenu(this.HyperGrid1, null, btnEdit, btnDelete);
            Title = GlobalStrings.WhosOnFilters;
            HyperPager1.ItemsPerPage = DefaultPageSize;
            if (!IsPostBack)
            {
                //We are coming from EDIT, else we could be coming back from saving or adding
                if (Request.QueryString["sguid"] != null)
                {
                    // Index 1 is the conditions tab, shown because the user is returning from the
                    // condition page with the session already built.
                    MP1.SelectedIndex = 1;
                    TabStrip.SelectedIndex = 1;
                }
                else
                {
                    //Load Session
                    base.LoadSession(Filter);
                }

                if(this.SessionInstance.IsDefault)
                {
                    // Default filters cannot be edited here; Response.Redirect(url) ends the
                    // response, so nothing below runs for them.
                    Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
                }

                // The list is rebuilt with a "None" entry first, followed by every cached brand
                // under its translated name, with BrandID as the value.
                ddlBrand.Items.Clear();
                ddlBrand.Items.Add(GlobalStrings.None, "None");

                var brands = BrandCache.GetAll();
                foreach (BrandEntity brand in brands)
                {
                    ddlBrand.Items.Add(TranslationHelper.GetTranslation(brand.BrandName), brand.BrandID);
                }

                // The fields are filled only when editing a stored filter or returning to the
                // page; a new filter instead starts with Enabled ticked.
                if (this.SessionInstance != null && (EditFilterID > 0 || Request.QueryString["sguid"] != null))
                {
                    txtFilterName.Text = this.SessionInstance.FilterName;
                    try
                    {
                        // A null BrandID becomes an empty string; any exception from selecting the
                        // brand is swallowed, leaving the list's current selection.
                        ddlBrand.SelectedValue = this.SessionInstance.BrandID.ToString();
                    }
                    catch
                    {
                    }
                    chkFilterEnabled.Checked = this.SessionInstance.IsEnabled;

                    if (this.SessionInstance.IsDefault)
                    {
                        ddlBrand.Enabled = false;
                    }
                }
                else
                {
                    chkFilterEnabled.Checked = true;
                }

                GenerateGrid();
            }
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            // With no row ticked, the grid is rebuilt and the page stays put.
            if (HyperGrid1.CheckedRows == null || HyperGrid1.CheckedRows.Count == 0)
            {
                GenerateGrid();
                return;
            }

            // Form edits are saved into the session before leaving, so they are still there on
            // return. The URL carries the session GUID and the first ticked row's key as scid.
            SaveSession();

            string url = string.Format("{0}Settings/frmWhosOnFilterCondition.aspx?sguid=" + base.SessionGUID + "&scid={1}",
              WebPath.VirtualAppPath,
              HyperGrid1.CheckedRows[0]);
            Response.Redirect(url);
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            SaveSession();

            // A new condition is opened without scid, using only the session GUID.
            Response.Redirect(WebPath.VirtualAppPath + "Settings/frmWhosOnFilterCondition.aspx?sguid=" + base.SessionGUID);
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // Works on the session children keyed by the grid's checkbox values; the grid is then
            // rebuilt from what remains.
            foreach (int key in HyperGrid1.CheckedRowIntegers)
            {
                RemoveChild(key);
            }

            // After the partial postback, makes the GridButtons element visible again.
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "UpdateGridButtons", "$(\"#GridButtons\").css(\"display\", \"\");", true);
            GenerateGrid();
        }

        protected void RefreshHiddenField_Click(object sender, EventArgs e)
        {
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "UpdateGridButtons", "$(\"#GridButtons\").css(\"display\", \"\");", true);
            GenerateGrid();
        }

        /// <summary>
        /// This method will save the current filter.
        /// </summary>
        /// <returns>True if filter was saved successfully, false if not.</returns>
        private bool SaveFilter()
        {
            // The base validation runs first; a name whose trimmed text starts with "@" is then
            // refused, for example " @all".
            if (!base.ValidateSettings())
            {
                return false;
            }
            if (txtFilterName.Text.Trim().StartsWith("@"))
            {
                base.ResultFailure = Strings.Settings.frmWhosOnFilter.ErrorReservedSymbol;
                return false;
            }
            // Saving always clears the default flag.
            base.SessionInstance.IsDefault = false;
            

            int brandID;
            // "NONE" or a non-numeric value gives a null brand, while "7" gives 7; SaveSession
            // below then sets the brand again from the same list.
            if (!ddlBrand.SelectedValue.Trim().EqualsInvariant("NONE") && int.TryParse(ddlBrand.SelectedValue, out brandID))
            {
                base.SessionInstance.BrandID = brandID;
            }
            else
            {
                base.SessionInstance.BrandID = null;
            }
            SaveSession();
            CommitSession();
            // Stores the saved filter's ID in ViewState for the rest of this page's life.
            EditFilterID = Filter.FilterID;
            return true;
        }
        protected void btnSave_Click(object sender, EventArgs e)
        {
            // On success the session is cleared and the user returns to the list. On failure the
            // grid buttons are hidden on the filter tab (index 0) and shown on the conditions tab.
            if (SaveFilter())
            {
                base.ClearSession();
                Response.Redirect("~/Settings/frmWhosOnFilters.aspx");
            }
            else
            {
                string style = TabStrip.SelectedIndex == 0 ? "none" : "";
                ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "UpdateGridButtons", "$(\"#GridButtons\").css(\"display\", \"" + style + "\");", true);
                GenerateGrid();
            }
        }

        #region HyperGird 1 Methods

        /// <summary>
        /// Adds the grid's columns on every call: a URL column whose {0} takes the row key as scid
        /// for double-click editing, a checkbox column on the same key, and the Field, Operator and
        /// Value columns.
        /// </summary>
        private void GenerateGrid()
        {
            Dictionary<int, WhosOnFilterConditionEntity> conditionEntities = base.SessionChildren;
            HGUrlColumn hgUrlCol = new HGUrlColumn("ConditionKey", WebPath.VirtualAppPath + "Settings/frmWhosOnFilterCondition.aspx?sguid=" + SessionGUID + "&scid={0}");

            HyperGrid1.Columns.Add(hgUrlCol);
            HyperGrid1.DoubleClickUrlColumn = hgUrlCol;
            HyperGrid1.DoubleClickCallback = "DoubleClickBehavior";

            HyperGrid1.Columns.Add(new HGCheckBoxColumn("ConditionKey"));
            HyperGrid1.AddColumn(new HGDataColumn("ConditionField", GlobalStrings.Field));
            HyperGrid1.AddColumn(new HGDataColumn("ConditionOperator", GlobalStrings.Operator));
            HyperGrid1.AddColumn(new HGDataColumn("ConditionValue", GlobalStrings.Value));
            HyperGrid1.LastColumn.HorizontalAlign = HorizontalAlign.Center;

            HyperPager1.HyperGridControl = HyperPager1.ClientID;

            // Set current page number to be the saved page number
            HyperPager1.CurrentPageIndex = SavedPageNum;

            // Construct the proper page settings from the session variable holding the correct page limit
            HyperPager1.SetupPageLimits(HyperPager1.ItemsPerPage, conditionEntities.Count);


            string searchString = txtSearchString.Text;
            string searchType = ddSearchType.SelectedValue;

            DataTable conditionDT = new DataTable();

            conditionDT = BuildConditionDT(conditionEntities);

            // Paging is based on the rows actually shown; for example, 5 session children with 2
            // deleted give 3 rows.
            HyperPager1.SetupPageLimits(HyperPager1.ItemsPerPage, conditionDT.Rows.Count);

            HyperPager1.HyperGridControl = "HyperGrid1";
            HyperGrid1.DataSource = conditionDT;
            HyperGrid1.DataBind();
        }

        /// <summary>
        /// ConditionKey is the session dictionary key, not the database ConditionID, and is what
        /// the grid's checkbox and scid values refer to.
        /// </summary>
        private DataTable BuildConditionDT(Dictionary<int, WhosOnFilterConditionEntity> conditions)
        {
            DataTable conditionDT = new DataTable();

            conditionDT.Columns.Add("ConditionKey", typeof(int));
            conditionDT.Columns.Add("ConditionField", typeof(string));
            conditionDT.Columns.Add("ConditionOperator", typeof(string));
            conditionDT.Columns.Add("ConditionValue", typeof(string));

            foreach (KeyValuePair<int, WhosOnFilterConditionEntity> kvp in conditions)
            {
                if (!kvp.Value.SessionDeleted)
                {
                    DataRow conditionRow = conditionDT.NewRow();
                    conditionRow["ConditionKey"] = kvp.Key;
                    conditionRow["ConditionField"] = WhosOnFilterTypes.GetDisplayName(kvp.Value.FieldEnum);
                    conditionRow["ConditionOperator"] = WhosOnFilterTypes.GetOperatorDisplayName(kvp.Value.OperatorEnum);

                    //If this is a timespan condition handle the display of it
                    TimeSpan time = TimeSpan.Zero;
                    // Only positive TimeSpan values that parse are rewritten. For example,
                    // "1.02:00:30" becomes "1 Days 2 Hours 30 Seconds " using the localized
                    // labels, with zero parts left out; other values are shown as stored.
                    if (WhosOnFilterTypes.GetType(kvp.Value.FieldEnum) == WhosOnFilterTypes.DataType.TimeSpan &&
                        TimeSpan.TryParse(kvp.Value.ConditionValue, out time) &&
                        time > TimeSpan.Zero)
                    {
                        string prettyTimeSpan = string.Empty;
                        if (time.Days > 0)
                            prettyTimeSpan += time.Days + " " + GlobalStrings.Days + " ";
                        if (time.Hours > 0)
                            prettyTimeSpan += time.Hours + " " + GlobalStrings.Hours + " ";
                        if (time.Minutes > 0)
                            prettyTimeSpan += time.Minutes + " " + GlobalStrings.minutes + " ";
                        if (time.Seconds > 0)
                            prettyTimeSpan += time.Seconds + " " + GlobalStrings.Seconds + " ";
                        conditionRow["ConditionValue"] = prettyTimeSpan;
                    }
                    else
                    {
                        conditionRow["ConditionValue"] = kvp.Value.ConditionValue;
                    }

                    conditionDT.Rows.Add(conditionRow);
                }
            }

            return conditionDT;
        }

        #endregion


        protected void btnCancel_Click(object sender, EventArgs e)
        {
            // The session is dropped without CommitSession, so edits to the filter and its
            // conditions are not written.
            base.ClearSession();
            Response.Redirect("~/Settings/frmWhosOnFilters.aspx");
        }


        protected void HyperPager1_PageChanged(object sender, HyperPager.PageChangedEventArgs args)
        {
            // PageNumber is 1-based and the pager index is 0-based, so page 3 becomes index 2.
            HyperPager1.CurrentPageIndex = args.PageNumber - 1;
            // The 0-based page index is kept in the session, so a return from the condition page
            // lands on the same page.
            SavedPageNum = args.PageNumber - 1;

            GenerateGrid();

            // Calls the client function TabChanged after this partial postback.
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "UpdateTabs", "TabChanged();", true);
        }
    }
}
