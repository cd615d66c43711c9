/*
 * Edits a custom report's name and date range and lists the items the report contains. Page_Load
 * redirects users without enterprise functionality and reads customId from the query. On the first
 * request it fills the date-range choices and loads any existing values. It then picks a tab and,
 * for an existing report, binds the item grid. Each toolbar handler first saves the header through
 * SaveCustomReport, then registers script that sends the parent frame to another page. customId is
 * 0 for a new report until the first save assigns the stored ID, which the later URLs carry.
 */
namespace BridaNix.MRS.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    using EvbeDex.HyperControls;
    using EvbeDex.ReportEngine;
    using EvbeDex.Web;

    using BridaNix.Data;
    using BridaNix.HelperClasses;
    using BridaNix.MRS.HelperClasses;

    public class frmEditCustomReport : CustomPage
    {
        protected EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon AddIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon EditIcon;
        protected EvbeDex.Web.Controls.ButtonBarDeleteIcon DeleteIcon;
        protected Telerik.WebControls.RadTabStrip TabStrip;
        protected Telerik.WebControls.Tab tabEditCustomReport;
        protected Telerik.WebControls.Tab tabEditReportItems;
        protected Telerik.WebControls.RadMultiPage MP1;
        protected Telerik.WebControls.PageView PV1;
        protected EvbeDex.Web.Controls.GlobalizedLabel NameLabel;
        protected EvbeDex.Web.ValidatedControls.VTextBox txtName;
        protected EvbeDex.Web.Controls.GlobalizedLabel DateRangeLabel;
        protected System.Web.UI.WebControls.DropDownList drpDateRange;
        protected Telerik.WebControls.PageView PV2;
        protected EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected EvbeDex.HyperControls.HyperGrid HyperGrid1;

        /// <summary>
        /// Read from the "customId" query value on every load. 0 means the report has not been
        /// saved yet.
        /// </summary>
        private int customId;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!HasEnterpriseFunctionality)
            {
                // The return stops the rest of the setup from running once the redirect is issued.
                Response.Redirect("~/Default.aspx");
                return;
            }
            customId = GetQueryInt("customId");
            TabStrip.MultiPageID = MP1.UniqueID;
            // Attaches the edit and delete icons as a context menu on the grid rows.
            HyperContextMenu1.CreateMenu(HyperGrid1, null, new object[] { EditIcon, DeleteIcon });
            if (!IsPostBack)
            {
                drpDateRange.Items.Add(new ListItem(GlobalStrings.Today, "Today"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.Yesterday, "Yesterday"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.Last7Days, "Last7Days"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.Last30Days, "Last30Days"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.WeekToDate, "WeekToDate"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.MonthToDate, "MonthToDate"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.QuarterToDate, "QuarterToDate"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.YearToDate, "YearToDate"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.LastWeek, "LastWeek"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.LastMonth, "LastMonth"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.LastQuarter, "LastQuarter"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.LastYear, "LastYear"));
                // Index 2 is "Last7Days", the default for a new report. For an existing report it
                // is replaced by the stored value below.
                drpDateRange.SelectedIndex = 2;
                if (customId != 0)
                {
                    CustomReportEntity cre = CustomReportEntityBase.GetByCustomReportID(customId);
                    txtName.Text = cre.DisplayName;
                    // The stored value was saved from this list's SelectedValue, so it matches one
                    // of the values added above.
                    drpDateRange.SelectedValue = cre.DateRange;
                }
            }
            // "addedItem" in the query opens the items tab. Both the strip and the multipage are
            // set, so the tab header and the visible view agree.
            if (Request.QueryString["addedItem"] != null)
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
                // The script asks the parent window to reload its section after a change.
                Response.Write("<script language='javascript'>\r\n" +
                        "                        parent.UpdateSection('reload');\r\n" +
                        "                        //UpdateFrame('/Reports/frmEditCustomReport.aspx?customID=" + customId + "');</script>"
                        );
            }
            // A new report has no items, so the grid is bound only once an ID exists.
            if (customId != 0)
            {
                GenerateGrid();
            }
        }

        public void SetupGrid()
        {
            ShowGridFooter = true;
            HyperGrid1.Columns.Clear();
            // {0} is filled with each row's item ID. customId is embedded when this runs, so
            // SetupGrid must follow the read of customId.
            HGUrlColumn col = new HGUrlColumn("CustomReportItemID", WebPath.VirtualAppPath + "Reports/frmEditCustomReportItem.aspx?edit=true&customItemID={0}&customID=" + customId.ToString());
            HyperGrid1.Columns.Add(col);
            HyperGrid1.DoubleClickUrlColumn = col;
            // The checkbox column supplies the item IDs that show up in CheckedRows for editing
            // and deleting.
            HyperGrid1.Columns.Add(new HGCheckBoxColumn("CustomReportItemID"));
            HyperGrid1.Columns.Add(new HGDataColumn("Name", GlobalStrings.DisplayName));
            HyperGrid1.Columns.Add(new HGDataColumn("ReportItemName", Data.Strings.Reports.frmEditCustomReport.ReportItem));
        }

        /// <summary>
        /// A flat row whose property names match the keys of the grid columns.
        /// </summary>
        public class ModifiedReportItem
        {
            private int id = 0;
            public int CustomReportItemID
            {
                get
                {
                    return id;
                }
                set
                {
                    id = value;
                }
            }
            private string name;
            public string Name
            {
                get
                {
                    return name;
                }
                set
                {
                    name = value;
                }
            }
            private string reportItemName;
            public string ReportItemName
            {
                get
                {
                    return reportItemName;
                }
                set
                {
                    reportItemName = value;
                }
            }
        }

        public void GenerateGrid()
        {
            SetupGrid();
            List<ModifiedReportItem> entities = new List<ModifiedReportItem>();
            // Items are fetched ordered by DisplayOrder, and the grid shows them in that order.
            foreach (CustomReportItemEntity cre in CustomReportItemEntityBase.GetByCustomReportID(customId, "DisplayOrder"))
            {
                ModifiedReportItem r = new ModifiedReportItem();
                r.CustomReportItemID = cre.CustomReportItemID;
                r.Name = cre.DisplayName;
                // The "n" format gives the GUID as 32 hex digits without hyphens, the form used to
                // look up the report title.
                r.ReportItemName = ReportingEngine.GetReportTitle(cre.ReportItemGuid.ToString("n"));
                entities.Add(r);
            }

            HyperGrid1.QuickBind(entities);
        }

        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            if (customId != 0)
            {
                GenerateGrid();
            }
        }

        protected void SaveIcon_Click(object sender, EventArgs e)
        {
            if (SaveCustomReport() == true)
            {
                // After a successful save customId holds the saved report's ID, so the view URL
                // points to that report.
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "SaveUpdateRedirect", "parent.UpdateFrame('" + WebPath.VirtualAppPath + "Reports/ViewReport.aspx?customID=" + customId + "'); parent.UpdateSection('reload');", true);

            }
        }

        private bool SaveCustomReport()
        {
            // A blank or whitespace-only name switches to the first tab, sets the failure message
            // and stops without saving.
            if (txtName.Text.Trim() == "")
            {
                TabStrip.SelectedIndex = 0;
                MP1.SelectedIndex = 0;
                ResultFailure = Data.Strings.Reports.frmEditCustomReport.NoNameText;
                return false;
            }
            if (customId != 0)
            {
                CustomReportEntity custom = CustomReportEntityBase.Get(customId);
                // Only the owner may save. For anyone else it returns false with nothing changed
                // and no message, so the caller registers no script.
                if (custom.UserID != UserHelper.ManagementUser.UserID)
                {
                    return false;
                }
                custom.DisplayName = txtName.Text;
                custom.DateRange = drpDateRange.SelectedValue;
                custom.Save();
            }
            else
            {
                CustomReportEntity custom = new CustomReportEntity();
                custom.DisplayName = txtName.Text;
                custom.DateRange = drpDateRange.SelectedValue;
                custom.UserID = UserHelper.ManagementUser.UserID;
                custom.Save();
                // Keeps the new ID so that the caller can build URLs that carry it.
                customId = custom.CustomReportID;
            }
            return true;
        }

        protected void AddIcon_Click(object sender, EventArgs e)
        {
            if (SaveCustomReport() == true)
            {
                // Saving first makes sure a new report has an ID before the item editor opens for
                // it.
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "SaveUpdateRedirect", "parent.UpdateFrame('" + WebPath.VirtualAppPath + "Reports/frmEditCustomReportItem.aspx?customID=" + customId + "'); parent.UpdateSection('reload');", true);
            }
        }

        protected void EditIcon_Click(object sender, EventArgs e)
        {
            // Only the first checked row is edited. With none checked, the handler switches to the
            // items tab without saving.
            if (HyperGrid1.CheckedRows.Count > 0)
            {
                if (SaveCustomReport() == true)
                {
                    string script = String.Format("{0}Reports/frmEditCustomReportItem.aspx?edit=true&customItemID={1}&customID={2}", WebPath.VirtualAppPath, HyperGrid1.CheckedRows[0], customId);
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "EditUpdateRedirect", "parent.UpdateFrame('" + script + "'); parent.UpdateSection('reload');", true);
                }
            }
            else
            {
                TabStrip.SelectedIndex = 1;
                MP1.SelectedIndex = 1;
            }
        }

        protected void DeleteIcon_Click(object sender, EventArgs e)
        {
            CustomReportEntity custom = CustomReportEntityBase.Get(customId);
            foreach (string id in HyperGrid1.CheckedRows)
            {
                // Each checked value is parsed as an item ID and deleted, and the grid is rebuilt
                // after each deletion.
                CustomReportItemEntity.Delete(int.Parse(id));
                GenerateGrid();
            }
        }
    }
}
