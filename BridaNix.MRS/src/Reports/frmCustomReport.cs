/*
 * Lets a management user create or edit a custom report, its name and date range, plus the list of
 * report items attached to it. Unsaved edits live in a session object looked up by a GUID
 * ("sguid") that is kept in view state and passed in the query string. On the first request the
 * page loads an existing report into that object, fills the fields and binds the item grid. Add
 * and Edit copy the form into the object and redirect to frmCustomReportItem.aspx with the same
 * sguid. Save writes the report, then removes deleted items from the database, then writes changed
 * items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Security;
using EvbeDex.HyperControls;
using Telerik.Web.UI;
using EvbeDex.ReportEngine;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;

namespace BridaNix.MRS.Reports
{
    public class frmCustomReport : CustomPage
    {
        #region Controls
        protected ButtonBarIcon btnSave;
        protected ButtonBarIcon btnAdd;
        protected ButtonBarEditIcon btnEdit;
        protected ButtonBarDeleteIcon btnDelete;
        protected ButtonBarIcon btnCancel;
        protected RadTabStrip TabStrip;
        protected RadTab tabEditCustomReport;
        protected RadTab tabEditReportItems;
        protected RadMultiPage MP1;
        protected RadPageView pvOptions;
        protected SettingsContainer SettingsContainer1;
        protected TextSetting txtReportName;
        protected DropDownSetting ddlDateRange;
        protected RadPageView pvItems;
        protected HyperContextMenu HyperContextMenu1;
        protected UpdatePanel UpdatePanel1;
        protected HyperGrid grdReportItems;
        protected UpdatePanel UpdatePanel2;
        protected HyperPager HyperPager1;
        #endregion

        #region Private Fields
        /// <summary>
        /// Re-read from the query string on every request; 0 is treated as "new report", so nothing
        /// is loaded from the database.
        /// </summary>
        private int customId;
        #endregion

        #region Public Properties

        /// <summary>
        /// Client script that posts back as if btnEdit were clicked, with an empty event argument,
        /// for use from page markup or script.
        /// </summary>
        public string EditButtonPostbackScript
        {
            get { return Page.ClientScript.GetPostBackEventReference(btnEdit, ""); }
        }
        #endregion

        protected override void OnInit(EventArgs e)
        {
            // Handlers and the Load hook are attached before base.OnInit, so they are in place for
            // this request's events.
            btnEdit.Click += new EventHandler(btnEdit_Click);
            btnDelete.Click += new EventHandler(btnDelete_Click);
            btnSave.Click += new EventHandler(btnSave_Click);
            btnAdd.Click += new EventHandler(btnAdd_Click);

            Load += new EventHandler(Page_Load);
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response by default, so the rest of the load does not run
            // for users without enterprise functionality.
            if (!HasEnterpriseFunctionality)
                Response.Redirect("~/Default.aspx");

            customId = GetQueryInt("customId");
            // Set on every request so the tab strip keeps switching the MP1 page views after
            // postbacks.
            TabStrip.MultiPageID = MP1.UniqueID;
            HyperContextMenu1.CreateMenu(grdReportItems, null, new object[] { btnEdit, btnDelete });

            if (!IsPostBack)
            {
                // The database is read only when the session object has no report yet, so unsaved
                // edits survive a return from the item page with the same sguid.
                if (customId != 0 && Instance.customReport == null)
                    Instance.LoadFromDatabase(customId);
                // The list is filled before SetFieldValues, because the report's stored DateRange
                // can only be selected once that value exists among the items.
                FillLists();
                SetFieldValues();
                HandleQueryStringDirectives();
                GenerateGrid();
            }
        }

        private void SetFieldValues()
        {
            if (Instance.customReport != null)
            {
                txtReportName.Text = Instance.customReport.DisplayName;
                ddlDateRange.SelectedValue = Instance.customReport.DateRange;
            }
        }

        private void FillLists()
        {
            ddlDateRange.Items.Add(GlobalStrings.Today, "Today");
            ddlDateRange.Items.Add(GlobalStrings.Yesterday, "Yesterday");
            ddlDateRange.Items.Add(GlobalStrings.Last7Days, "Last7Days");
            ddlDateRange.Items.Add(GlobalStrings.Last30Days, "Last30Days");
            ddlDateRange.Items.Add(GlobalStrings.WeekToDate, "WeekToDate");
            ddlDateRange.Items.Add(GlobalStrings.MonthToDate, "MonthToDate");
            ddlDateRange.Items.Add(GlobalStrings.QuarterToDate, "QuarterToDate");
            ddlDateRange.Items.Add(GlobalStrings.YearToDate, "YearToDate");
            ddlDateRange.Items.Add(GlobalStrings.LastWeek, "LastWeek");
            ddlDateRange.Items.Add(GlobalStrings.LastMonth, "LastMonth");
            ddlDateRange.Items.Add(GlobalStrings.LastQuarter, "LastQuarter");
            ddlDateRange.Items.Add(GlobalStrings.LastYear, "LastYear");
            // Index 2 is "Last7Days", the default for a new report; SetFieldValues overrides it
            // when a report is loaded.
            ddlDateRange.SelectedIndex = 2;
        }

        // Jump straight to the report items tab when requested
        private void HandleQueryStringDirectives()
        {
            // Any value of "tab" opens the items tab; the value itself is not checked.
            if (Request.QueryString["tab"] != null)
            {
                TabStrip.SelectedIndex = 1;
                MP1.SelectedIndex = 1;
            }
            else
            {
                TabStrip.SelectedIndex = 0;
                MP1.SelectedIndex = 0;
            }

            if (Request.QueryString["refresh"] != null)
            {
                // Runs UpdateSection('reload') in the parent window once the page has loaded.
                ScriptManager.RegisterStartupScript(this, GetType(), "ReloadLeftMenu", "parent.UpdateSection('reload');", true);
            }
        }

        #region Events
        protected void btnSave_Click(object sender, EventArgs e)
        {
            Save();
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            SaveFormValuesToSession();
            Response.Redirect(string.Format("frmCustomReportItem.aspx?sguid={0}", Instance.guid));
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            // Only the first checked row is edited. The checkbox column is bound to
            // ReportItemIndex, so checking rows with indexes 3 and 5 opens item 3.
            if (grdReportItems.CheckedRows != null && grdReportItems.CheckedRows.Count > 0)
            {
                SaveFormValuesToSession();
                string destination = string.Format("frmCustomReportItem.aspx?reportIndex={0}&sguid={1}", grdReportItems.CheckedRows[0], Instance.guid);
                Response.Redirect(destination);
                return;
            }
            // With nothing checked, the grid is only rebound.
            GenerateGrid();
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            if (grdReportItems.CheckedRows != null && grdReportItems.CheckedRows.Count > 0)
            {
                // Delete from the highest index down so earlier removals don't shift later ones
                foreach (int index in grdReportItems.CheckedRowIntegers.Cast<int>().OrderByDescending(i => i).ToList())
                {
                    // For example, with five items and indexes 1 and 3 checked, removing 3 and
                    // then 1 drops the right two items; removing 1 first would turn the old item 4
                    // into index 3.
                    Instance.DeleteReportItemContainer(index);
                }
            }
            // Rebinding reads ReportItems, which renumbers the remaining containers to match their
            // new list positions.
            GenerateGrid();
        }

        protected void grdReportItems_RegenerateGrid(object sender, EventArgs args)
        {
            // Only rebinds while editing a report that already exists (customId not 0).
            if (customId != 0)
                GenerateGrid();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// A validation failure keeps the user on the page with the grid rebound. A database
        /// failure shows the exception text through ResultFailure. Success redirects to the report
        /// list with refresh=true.
        /// </summary>
        private void Save()
        {
            //Validate any dynamic settings (if required)
            if (!ValidateSettings())
            {
                GenerateGrid();
                return;
            }

            SaveFormValuesToSession();

            string error = "";
            if (!Instance.TrySaveToDatabase(out error))
            {
                GenerateGrid();
                ResultFailure = error;
                return;
            }

            Response.Redirect("frmCustomReports.aspx?refresh=true");
        }

        private void SaveFormValuesToSession()
        {
            // A new report gets its entity on the first Add, Edit or Save.
            if (Instance.customReport == null)
                Instance.customReport = new CustomReportEntity();

            Instance.customReport.DisplayName = txtReportName.Text;
            Instance.customReport.DateRange = ddlDateRange.SelectedValue;
            // The owner is always set to the current management user; LoadFromDatabase refuses
            // reports whose UserID differs.
            Instance.customReport.UserID = UserHelper.ManagementUser.UserID;
        }

        public void GenerateGrid()
        {
            SetupGrid();
            // Items the current user has no permission for are hidden, keyed by the item's GUID in
            // "n" format (32 hex digits, no hyphens). Hidden items keep their index, so the grid
            // can show indexes 0 and 2 without 1.
            var items = from item in Instance.ReportItems
                        where UserHelper.ManagementUser.HasPermission(item.reportItem.ReportItemGuid.ToString("n"))
                        select new
                               {
                                   ReportItemIndex = item.index,
                                   Name = item.reportItem.DisplayName,
                                   ReportItemName = ReportingEngine.GetReportTitle(item.reportItem.ReportItemGuid.ToString("n"))
                               };
            // Binds the query through HyperPager1, 20 rows per page.
            grdReportItems.DataBindToLinq(HyperPager1, 20, items);
        }

        public void SetupGrid()
        {
            // GRID SET UP

            ShowGridFooter = true;
            // Clearing first keeps repeated GenerateGrid calls from stacking duplicate columns.
            grdReportItems.Columns.Clear();

            // Add the double click handler
            HGUrlColumn sugc = new HGUrlColumn("ReportItemIndex", "~/Reports/frmCustomReportItem.aspx?reportIndex={0}&sguid=" + Instance.guid);
            grdReportItems.Columns.Add(sugc);
            grdReportItems.DoubleClickUrlColumn = sugc;
            grdReportItems.DoubleClickCallback = "DoubleClickBehavior";

            // The checked values of this column are what btnEdit and btnDelete read as row
            // indexes.
            grdReportItems.Columns.Add(new HGCheckBoxColumn("ReportItemIndex"));
            grdReportItems.Columns.Add(new HGDataColumn("Name", GlobalStrings.DisplayName));
            grdReportItems.Columns.Add(new HGDataColumn("ReportItemName", GlobalStrings.ReportItem));
        }

        #endregion

        #region Session Management     

        /// <summary>
        /// Lookup order is view state, then the "sguid" query value, then a new GUID. The result is
        /// written back to view state, so later postbacks keep the same session object even when
        /// the query string has no sguid.
        /// </summary>
        public Guid InstanceID
        {
            get
            {
                Guid sguid = Guid.NewGuid();
                string s = ViewState["sguid"] as string ?? "";
                if (s.Length > 0)
                    sguid = new Guid(s);
                else if (Request.QueryGuid("sguid") != null)
                    sguid = (Guid)Request.QueryGuid("sguid");

                ViewState["sguid"] = sguid.ToString();
                return sguid;
            }
        }

        /// <summary>
        /// Cached for the request, so the session is read once per request.
        /// </summary>
        SessionCustomReportSettings _instance;
        public SessionCustomReportSettings Instance
        {
            get
            {
                if (_instance == null)
                    _instance = SessionCustomReportSettings.GetInstance(InstanceID);
                return _instance;
            }
        }

        /// <summary>
        /// isInDatabase decides whether a deletion must also be carried out in the database;
        /// isDirty decides whether Save writes the item; index is refreshed by the ReportItems
        /// getter.
        /// </summary>
        [Serializable]
        public class ReportItemContainer
        {
            public CustomReportItemEntity reportItem;
            public bool isInDatabase;
            public bool isDirty;
            public int index;
        }

        /// <summary>
        /// Marked Serializable so it can be held in session state. It holds the report, the live
        /// item list and the list of items waiting to be deleted from the database.
        /// </summary>
        [Serializable]
        public class SessionCustomReportSettings
        {
            public Guid guid;
            public CustomReportEntity customReport;
            public bool isInDatabase = false;
            List<ReportItemContainer> reportItemList = new List<ReportItemContainer>();
            public ReportItemContainer[] ReportItems
            {
                get
                {
                    // The array holds the same container objects, so the renumbering after the
                    // copy still shows through it; each index ends up equal to the container's
                    // current list position.
                    ReportItemContainer[] list = reportItemList.ToArray();
                    for (int iIndex = 0; iIndex < reportItemList.Count; iIndex++)
                    {
                        reportItemList[iIndex].index = iIndex;
                    }
                    return list;
                }
            }

            List<ReportItemContainer> reportItemDeletionList = new List<ReportItemContainer>();

            public static SessionCustomReportSettings GetInstance(Guid InstanceID)
            {
                SessionCustomReportSettings instance = null;
                // The session key is the GUID in "n" format, so different sguids in one session
                // get separate edit states.
                instance = HttpContext.Current.Session[InstanceID.ToString("n")] as SessionCustomReportSettings;
                if (instance == null)
                {
                    instance = new SessionCustomReportSettings();
                    instance.guid = InstanceID;
                    HttpContext.Current.Session[instance.guid.ToString("n")] = instance;
                }
                return instance;
            }

            public ReportItemContainer GetReportItemContainer(int reportIndex)
            {
                // An out-of-range index returns null rather than throwing.
                if (reportIndex < 0 || reportItemList.Count <= reportIndex)
                    return null;
                return reportItemList[reportIndex];
            }

            public void AddReportItemContainer(ReportItemContainer userContainer)
            {
                reportItemList.Add(userContainer);
            }

            public void DeleteReportItemContainer(int deletionIndex)
            {
                // An out-of-range index is ignored.
                if (deletionIndex < 0 || deletionIndex >= reportItemList.Count)
                    return;
                ReportItemContainer riContainer = reportItemList[deletionIndex];
                reportItemList.RemoveAt(deletionIndex);

                // Items never saved are simply dropped; only stored ones are queued for deletion
                // from the database.
                if (riContainer.isInDatabase)
                    reportItemDeletionList.Add(riContainer);
            }


            /// <summary>
            /// The report is saved first so it has a CustomReportID before the items are written.
            /// Any exception is turned into errorText and false; work already done before the
            /// failure is not undone.
            /// </summary>
            public bool TrySaveToDatabase(out string errorText)
            {
                try
                {
                    if (customReport == null)
                    {
                        errorText = "Custom Report has not been set";
                        return false;
                    }

                    customReport.Save();
                    isInDatabase = true;

                    DeleteReportItemsFromDatabase();
                    SaveReportItemsToDatabase();

                }
                catch (Exception ex)
                {
                    errorText = ex.Message;
                    return false;
                }

                errorText = "";
                return true;
            }

            private void DeleteReportItemsFromDatabase()
            {
                foreach (ReportItemContainer riContainer in reportItemDeletionList)
                {
                    DeleteReportItemFromDatabase(riContainer);
                }
                // Cleared so a later save does not try the same deletions again.
                reportItemDeletionList.Clear();
            }

            private void DeleteReportItemFromDatabase(ReportItemContainer riContainer)
            {
                try
                {
                    CustomReportItemEntity.Delete(riContainer.reportItem.CustomReportItemID);
                }
                catch {/* eat it*/}
            }

            private void SaveReportItemsToDatabase()
            {
                foreach (ReportItemContainer riContainer in reportItemList)
                {
                    if (riContainer.isDirty)
                        SaveReportItemToDatabase(riContainer);
                }
            }

            private void SaveReportItemToDatabase(ReportItemContainer riContainer)
            {
                try
                {
                    // Links each item to the report just saved, which matters for items added to a
                    // new report.
                    riContainer.reportItem.CustomReportID = customReport.CustomReportID;
                    riContainer.reportItem.Save();
                }
                catch { throw; }
            }

            /// <summary>
            /// A report owned by another user is treated as not found: customReport stays null and
            /// no items are loaded. Loaded items are marked as stored and not dirty, so Save writes
            /// them only after they change.
            /// </summary>
            public void LoadFromDatabase(int idCustomReport)
            {
                customReport = CustomReportEntity.Get(idCustomReport);
                if (customReport != null && customReport.UserID != UserHelper.ManagementUser.UserID)
                    customReport = null;
                if (customReport == null)
                    return;

                isInDatabase = true;
                foreach (CustomReportItemEntity riEntity in CustomReportItemEntity.GetByCustomReportID(idCustomReport))
                {
                    ReportItemContainer riContainer = new ReportItemContainer() {reportItem = riEntity, isInDatabase = true};
                    reportItemList.Add(riContainer);
                }
            }
        }

        #endregion
    }
}
