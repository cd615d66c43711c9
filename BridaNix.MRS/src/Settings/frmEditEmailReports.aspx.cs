using System;
using System.Collections.Generic;
using System.Web.UI;

using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;
using Telerik.Web.UI;

namespace BridaNix.MRS.Settings
{
	/// <summary>
	/// frmEditEmailReports is a dialog to list and manage email reports.
	/// </summary>
	public class frmEditEmailReports : CustomPage
	{
		/// <summary>
		/// The update panel of the button bar
		/// </summary>
		protected UpdatePanel UpdatePanel3;

		/// <summary>
		/// The new button
		/// </summary>
		protected ButtonBarIcon NewIcon;

		/// <summary>
		/// The send now button
		/// </summary>
		protected ButtonBarIcon SendNowButton;

		/// <summary>
		/// The edit button
		/// </summary>
		protected ButtonBarEditIcon EditIcon;

		/// <summary>
		/// The delete button
		/// </summary>
		protected ButtonBarDeleteIcon DeleteIcon;

		/// <summary>
		/// The context menu of the grid
		/// </summary>
		protected HyperContextMenu HyperContextMenu1;

		/// <summary>
		/// The update panel of the grid
		/// </summary>
		protected UpdatePanel UpdatePanel1;

		/// <summary>
		/// The grid of email reports
		/// </summary>
		protected HyperGrid HyperGrid1;

		/// <summary>
		/// The update panel of the pager
		/// </summary>
		protected UpdatePanel UpdatePanel2;

		/// <summary>
		/// The pager of the grid
		/// </summary>
		protected HyperPager HyperPager1;

        /// <summary>
		/// A list of the EmailID's used in sending for batch emailing
		/// </summary>
        public List<int> EmailIDList
		{
			// Kept in session so the selection outlives this page's postbacks; the getter returns
			// null until a list has been stored.
			get { return (List<int>)Session["EmailToSendIDList"]; }
			set { Session["EmailToSendIDList"] = value; }
		}

		/// <summary>
		/// Page Load event handler. Sets the grid footer property which appears to control the display of a nonintrusive result text in the footer.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			if (!HasEnterpriseFunctionality)
			{
				// Response.Redirect ends the response, so nothing below runs without enterprise
				// functionality.
				Response.Redirect("~/Default.aspx");
			}

			// The context menu reuses the Send now, Edit and Delete buttons and is built on every
			// request, postbacks included.
			HyperContextMenu1.CreateMenu(HyperGrid1, null, new object[]{ this.SendNowButton, this.EditIcon, this.DeleteIcon });
			Title = Data.GlobalStrings.ScheduledEmailReports;
			ShowGridFooter = true;
			// The grid binds only on first load; the handlers that change data rebuild it
			// themselves.
			if (!IsPostBack)
			{
                GenerateGrid();
             }
        }

        /// <summary>
        /// Generate the grid that displays the current email reports.
        /// </summary>
        public void GenerateGrid()
        {
            // This method runs again after every change, so the columns are cleared first;
            // otherwise each rebuild would append them again.
            HyperGrid1.Columns.Clear();

            // Links each row to the single-report editor, e.g. ID 7 gives
            // frmEditEmailReport.aspx?emailID=7; double-click uses the same URL.
            HGUrlColumn Hlc = new HGUrlColumn("EmailReportID", "~/Settings/frmEditEmailReport.aspx?emailID={0}");
            HyperGrid1.Columns.Add(Hlc);
            HyperGrid1.DoubleClickUrlColumn = Hlc;
            HyperGrid1.Columns.Add(new HGCheckBoxColumn("EmailReportID"));
            HyperGrid1.Columns.Add(new HGDataColumn("EmailSubject", Data.GlobalStrings.Subject));
            HyperGrid1.Columns.Add(new HGDataColumn("EmailTo", Data.Strings.Settings.frmEditEmailReports.ToAddress));
            // The next send time is shown in the management user's time zone as short date, then
            // short time.
            HyperGrid1.Columns.Add(new HGDateTimeColumn("DateNextSendWithMin", Data.Strings.Settings.frmEditEmailReports.NextSendDate) { TimeZone= UserHelper.ManagementUser.TimeZone, DataFormatString = "{0:d} {0:t}" });
            // Only reports owned by the current management user are listed.
            HyperGrid1.QuickBind(EmailReportEntity.GetByUser(UserHelper.ManagementUser.UserID));
        }

        /// <summary>
        /// Force grid to rebind
        /// </summary>
        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            this.GenerateGrid();
        }

		/// <summary>
		/// Delete event handler, confirmation already exists in the HyperGrid, no additional confirmation needed here
		/// </summary>
		protected void DeleteIcon_Click(object sender, EventArgs e)
		{
			// Each checked ID is deleted on its own; the grid is rebuilt afterwards to drop the
			// removed rows.
			foreach (int i in this.HyperGrid1.CheckedRowIntegers)
			{
				EmailReportEntity.Delete(i);
			}

            GenerateGrid();
		}

		/// <summary>
		/// New icon event handler. Creates a new Email Report if they have any custom reports. If they don't have any custom reports, 
		/// then it shows a warning that there are no custom reports.
		/// </summary>
		protected void NewIcon_Click(object sender, EventArgs e)
		{
			// Creating a report is allowed only when the user has at least one custom report;
			// otherwise a warning is shown.
			if (CustomReportEntity.GetByUser(UserHelper.ManagementUser.UserID).Count > 0)
			{
				Response.Redirect("~/Settings/frmEditEmailReport.aspx");
			}
			else
			{
				ScriptManager.RegisterClientScriptBlock(this, GetType(), "ShowWarningMessage", "ShowAlertWindow('"+Data.GlobalStrings.NoCustomReports+"');", true);
			}
		}

		/// <summary>
		/// SendNow button event handler. Stores the selected Email Reports and opens the email confirmation popup
		/// </summary>
		protected void SendNowIcon_Click(object sender, EventArgs e)
		{
			// With no rows checked nothing happens, and any earlier session list stays as it was.
			if (HyperGrid1.CheckedRows.Count > 0)
			{
				// A new list replaces the earlier selection rather than adding to it.
				EmailIDList = new List<int>();
				foreach (string emailId in HyperGrid1.CheckedRows)
					EmailIDList.Add(Int32.Parse(emailId));

				this.GenerateGrid();
                // The popup is opened through the parent window, after window.name is set to
                // GenericWindow.
                string script = "var url = \"" + WebPath.VirtualAppPath + "UserControls/Popups/frmEmailConfirm.aspx\"; window.name = \"GenericWindow\"; parent.ShowGenericRadWindow(url, 210, 380, null);";
                ScriptManager.RegisterClientScriptBlock(Page, GetType(), "EmailPopup", script, true);
			}
		}
	}
}
