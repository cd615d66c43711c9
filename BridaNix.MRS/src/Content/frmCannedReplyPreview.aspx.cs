using System;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using Telerik.Web.UI;

namespace BridaNix.MRS.Content
{
	/// <summary>
	/// Canned reply preview.
	/// </summary>
	public class frmCannedReplyPreview : CustomPage
	{
		/// <summary>
		/// Set from the "edit" query value during init, so it is already known when Load runs.
		/// </summary>
		private int CannedReplyID;

		/// <summary>
		/// The tabs.
		/// </summary>
		protected RadTabStrip TabStrip;
		
		/// <summary>
		/// Content tab.
		/// </summary>
		protected RadTab tabContent;
		
		/// <summary>
		/// Statistics tab.
		/// </summary>
		protected RadTab tabStatistics;

		/// <summary>
		/// Multi-Page container.
		/// </summary>
		protected RadMultiPage MP1;
		
		/// <summary>
		/// Content page view.
		/// </summary>
		protected RadPageView PVContent;
		
		/// <summary>
		/// Canned reply content.
		/// </summary>
		protected System.Web.UI.WebControls.Literal Results;

		/// <summary>
		/// Statistics page view.
		/// </summary>
		protected RadPageView PVStatistics;

		/// <summary>
		/// Statistics panel.
		/// </summary>
		protected BridaNix.MRS.Content.Controls.CannedReplyStatisticsPanel CannedReplyStatisticsPanel1;

		/// <summary>
		/// Handles the Init event of the Page control.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected override void OnInit(EventArgs e)
		{
			// Points the tab strip at the multi-page by its unique ID, so picking a tab shows the
			// matching page view.
			TabStrip.MultiPageID = MP1.UniqueID;

			CannedReplyID = GetQueryInt("edit");
			base.OnInit(e);
		}

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			((EvbeDex.MasterPages.V5.InnerPreview)Master).ShouldPadContents = false;

			LoadResponse();
		}

		private void LoadResponse()
		{
			// Everything below reads this reply, so one lookup serves the header, the body and the
			// statistics.
			var CannedReply = CannedReplyEntity.Get(CannedReplyID);

			System.Collections.Generic.Dictionary<string, string> headerLabels = HeaderLabels;
			try
			{
                // Owner label rules: user ID 0 shows "everyone", any user other than the queue
                // user shows that user's name, and the queue user shows the department name only
                // when a department is set. If a lookup throws, Owner is left as it was and the
                // title is still set.
                if (CannedReply.UserID == 0)
						headerLabels[GlobalStrings.Owner] = GlobalStrings.Everyone;
                else if (CannedReply.UserID != UserEntity.User_Queue)
                    headerLabels[GlobalStrings.Owner] = BridaNix.Data.Caching.UserCache.GetByUserID(CannedReply.UserID).DisplayName;
                else if (CannedReply.DepartmentID != 0)
                    headerLabels[GlobalStrings.Owner] = BridaNix.Data.Caching.DepartmentCache.Get(CannedReply.DepartmentID).DisplayName;
			}
			catch {}
			headerLabels[GlobalStrings.Title] = CannedReply.Subject;

			Results.Text = CannedReply.Body.Trim();

			// The panel has to get the reply before GenerateGrids builds its grids from it.
			CannedReplyStatisticsPanel1.TheCannedReply = CannedReply;
			CannedReplyStatisticsPanel1.GenerateGrids();
		}
	}
}
