using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;

using BridaNix.Data;
using BridaNix.Data.Enums;
using BridaNix.Data.SpecialQueries;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Searching;
using BridaNix.MRS.HelperClasses;

using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;

using Telerik.Web.UI;

namespace BridaNix.MRS.Content
{
	/// <summary>
	/// Page to display a grid of NewsItems
	/// </summary>
	public partial class frmNewsItems : CustomPage
	{
		#region Controls

		/// <summary>
		/// Control for the Add NewsItem icon
		/// </summary>
		protected ButtonBarIcon AddItemIcon;
		/// <summary>
		/// Control for the Edit NewsItem icon
		/// </summary>
		protected ButtonBarEditIcon btnEdit;
		/// <summary>
		/// Control for the Purge NewsItem icon
		/// </summary>
		protected ButtonBarDeleteIcon PurgeIcon;
		/// <summary>
		/// Control for the Undelete NewsItem icon
		/// </summary>
		protected ButtonBarIcon UndeleteIcon;
		/// <summary>
		/// Control for the Delete NewsItem icon
		/// </summary>
		protected ButtonBarDeleteIcon btnDelete;
		/// <summary>
		/// Control for the SearchToggle icon
		/// </summary>
		protected ButtonBarIcon SearchToggleIcon;
		/// <summary>
		/// Control for the Refresh icon
		/// </summary>
		protected ButtonBarIcon RefreshIcon;
		protected global::System.Web.UI.UpdatePanel UpdatePanel3;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel lblSearch;
		protected global::EvbeDex.Web.Controls.HyperTextBox txtSearchString;
		protected global::System.Web.UI.WebControls.DropDownList ddSearchType;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon btnGo;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon btnClear;
		protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
		protected global::System.Web.UI.UpdatePanel UpdatePanel1;
		protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
		protected global::System.Web.UI.UpdatePanel UpdatePanel2;
		protected global::EvbeDex.HyperControls.HyperPager HyperPager1;
		protected global::System.Web.UI.UpdatePanel UpdatePanel5;
		protected global::System.Web.UI.WebControls.Label MessageCounterLabel;

		#endregion

		#region Fields

		private int? BrandId;
		private Modes Mode;
		private SearchVars TheSearch;

		#endregion

		#region Enums

		private enum Modes
		{
			Normal,
			FlaggedForReview,
			Drafts,
			AdvSearch,
			Deleted
		}

		#endregion

		/// <summary>
		/// Handles the Init event of the page.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			switch(Request.QueryString["mode"])
			{
				case "drafts":
					Mode = Modes.Drafts;
					break;
				case "advsearch":
					Mode = Modes.AdvSearch;
					break;
				case "flaggedforreview":
					Mode = Modes.FlaggedForReview;
					break;
				case "deleted":
					Mode = Modes.Deleted;
					break;
				case "branded":
					Mode = Modes.Normal;
					BrandId = GetQueryInt("brandid");
					break;
				default:
					Mode = Modes.Normal;
					break;
			}

			// The search state lives in session. SetContext clears the stored search string
			// whenever the mode differs from the last visit, so a filter typed in one mode never
			// carries over into another.
			TheSearch = SearchVars.LocalInstance;
			TheSearch.SetContext(Mode);
		}

		/// <summary>
		/// News Item page load
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			// Response.Redirect ends the response by default, so users without view permission
			// never reach the code below.
			if (! UserHelper.ManagementUser.HasPermission(RolePermissionsArea.NewsItems, RolePageActionPermissionTypes.NewsItem_View))
				Response.Redirect("~/default.aspx");

			if (! UserHelper.ManagementUser.HasPermission(RolePermissionsArea.NewsItems, RolePageActionPermissionTypes.NewsItem_Create))
				AddItemIcon.Visible = false;

			if (! UserHelper.ManagementUser.HasPermission(RolePermissionsArea.NewsItems, RolePageActionPermissionTypes.NewsItem_Modify))
				btnEdit.Visible = false;

			if (! UserHelper.ManagementUser.HasPermission(RolePermissionsArea.NewsItems, RolePageActionPermissionTypes.NewsItem_Delete))
				btnDelete.Visible = false;

			HyperHelper.Setup(HyperPager1);
			HyperPager1.PagerImageFolder = UserHelper.SelectedSkinVPath + "Images/Pager/";

			Title = GlobalStrings.NewsItems;

			if (Mode == Modes.Deleted)
			{
				AddItemIcon.Visible = false;
				btnEdit.Visible = false;
				btnDelete.Visible = false;
				UndeleteIcon.Visible = true;

				// In Deleted mode the Purge icon also requires its own permission. No context menu
				// is built there.
				if (UserHelper.ManagementUser.HasPermission(RolePermissionsArea.NewsItems, RolePageActionPermissionTypes.NewsItem_PurgeDeleted))
					PurgeIcon.Visible = true;
			}
			else
			{
				HyperContextMenu1.CreateMenu(HyperGrid1, null, btnEdit, btnDelete);
			}

			SearchToggleIcon.Visible = Mode != Modes.AdvSearch;
			// pagesrc is URL-encoded, escaped for a JavaScript string literal, and then every %
			// becomes %25. For example, "a/b" becomes "a%2fb" and then "a%252fb", so one decoding
			// step still leaves the escaped form.
			AddItemIcon.NavigateURL = string.Format("javascript:OpenNewMessage('{0}Content/frmNewsItem.aspx?pagesrc={1}', 800, 600);", WebPath.VirtualAppPath, HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(Request["pagesrc"])).Replace("%", "%25"));

			// This is set on every request, not just the first, so the search row stays visible
			// across postbacks.
			if (TheSearch.IsSearching)
				ShowSearchRow = true;

			if (!IsPostBack)
			{
				// The text box is filled only on first load; after that it keeps its posted value.
				if (TheSearch.IsSearching)
					txtSearchString.Text = TheSearch.SearchString;

				// Only the first-load grid build runs inside the impersonation scope.
				using (new DataLayerImpersonate())
					GenerateGrid();
			}
		}


		/// <summary>
		/// Sets up the HyperGrid columns, convenience method
		/// </summary>
		public void SetupGrid()
		{
			ShowGridFooter = true;

			// The {{0}} comes out of string.Format as {0}, which the column fills with NewsItemID.
			// pagesrc is encoded the same way as the Add link.
			HyperGrid1.Columns = new List<HGDataColumn>
                                             {
                                                 new HGUrlColumn("NewsItemID", WebPath.VirtualAppPath + "Content/frmNewsItemPreview.aspx?edit={0}"),
                                                 new HGUrlColumn("NewsItemID", string.Format("javascript:OpenNewMessage('{0}Content/frmNewsItem.aspx?NewsItemID={{0}}&pagesrc={1}', 800, 600);", WebPath.VirtualAppPath, HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(Request["pagesrc"])).Replace("%", "%25"))),
                                                 new HGCheckBoxColumn("NewsItemID"),
                                                 new HGImageColumn("DraftImage", UserHelper.SelectedSkinVPath + "Images/16x16/{0}") { CssClass = "statusimage" },
                                                 new HGImageColumn("ReviewImage", UserHelper.SelectedSkinVPath + "Images/16x16/{0}") { CssClass = "statusimage" },
                                                 new HGImageColumn("PrivacyImage", UserHelper.SelectedSkinVPath + "Images/16x16/{0}") { CssClass = "statusimage" },
                                                 new HGDataColumn("Subject", GlobalStrings.NewsItemTitle),
                                                 new HGDateTimeColumn("EventDateUTC", GlobalStrings.EventDate) { TimeZone = UserHelper.ManagementUser.TimeZone }
                                             };

			// In Deleted mode every row is deleted, so IsDeleted is left out of the flags.
			if (Mode == Modes.Deleted)
				HyperGrid1.FlagsColumn = new HGFlagsColumn("IsNew");
			else
				HyperGrid1.FlagsColumn = new HGFlagsColumn("IsNew", "IsDeleted");

			// These casts depend on column order: 0 is the preview URL and 1 is the edit URL.
			// Reordering the list breaks them.
			HyperGrid1.PreviewUrlColumn = (HGUrlColumn)HyperGrid1.Columns[0];
			HyperGrid1.PreviewPaneCallback = "NavPreviewPane";

			if (UserHelper.ManagementUser.HasPermission(RolePermissionsArea.NewsItems, RolePageActionPermissionTypes.NewsItem_Modify))
				HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid1.Columns[1];

			// In Deleted mode btnDelete is hidden, so the Delete key gets no handler there.
			if (Mode != Modes.Deleted)
				HyperGrid1.DeleteKeyCallback = btnDelete.GetJavascriptCommand();
		}

		/// <summary>
		/// Generates the grid for main display
		/// </summary>
		public void GenerateGrid()
		{
			SetupGrid();
			HyperPager1.ItemsPerPage = DefaultPageSize;
			List<NewsItemEntity> theList;
			int totalRows;
			if (Mode == Modes.AdvSearch)
			{
				Title = GlobalStrings.AdvancedSearch;
				var tmpParams = NewsItemSearchParameters.LocalInstance;
				// Advanced search always excludes deleted items, whatever the stored session
				// parameters say. This assignment also changes the shared session instance.
				tmpParams.IsDeleted = false;
				theList = NewsItemQueries.AdvancedSearch(tmpParams, HyperPager1.CurrentPageIndex, HyperPager1.ItemsPerPage, out totalRows);
			}
			else
			{
				NewsItemSearchParameters tmpParams = new NewsItemSearchParameters();
				tmpParams.IsDeleted = (Mode == Modes.Deleted);

				if (Mode == Modes.FlaggedForReview)
					tmpParams.IsFlaggedForReview = true;

				if (Mode == Modes.Drafts)
					tmpParams.IsDraft = true;

				// BrandId is only set by the "branded" mode.
				if (BrandId != null)
					tmpParams.BrandId = BrandId;

				if (TheSearch.IsSearching)
				{
					tmpParams.SearchString_StorageOnly = TheSearch.SearchString;
					tmpParams.SearchStringTokenList = SearchHelper.GetTokenList(TheSearch.SearchString, false);
				}

				theList = NewsItemQueries.AdvancedSearch(tmpParams, HyperPager1.CurrentPageIndex, HyperPager1.ItemsPerPage, out totalRows);
			}
			HyperPager1.SetupPageLimits(HyperPager1.ItemsPerPage, totalRows);
			HyperPager1.HyperGridControl = HyperGrid1.ClientID;

			HyperGrid1.QuickBind(theList);

			MessageCounterLabel.Text = string.Format(global::BridaNix.Data.Strings.Content.frmNewsItems.Counter, totalRows);

			// Auto-select is used only on the first load, and only when at least one row is
			// returned.
			if (theList.Count > 0 && !IsPostBack)
				HyperGrid1.UseAutoSelect = true;
		}

		/// <summary>
		/// Event handler for the filter textbox button
		/// </summary>
		protected void btnGo_Click(object sender, EventArgs e)
		{
			TheSearch.SearchString = txtSearchString.Text.Trim();
			// Resetting the page and selection keeps a narrower result set from landing on a page
			// past its end.
			HyperPager1.CurrentPageIndex = 0;
			HyperGrid1.SelectedIndex = 0;
			GenerateGrid();
			// A search string that is empty after trimming ends the search and hides the row.
			ShowSearchRow = TheSearch.IsSearching;
		}

		/// <summary>
		/// Event handler for the filter reset button
		/// </summary>
		protected void btnClear_Click(object sender, EventArgs e)
		{
			txtSearchString.Text = string.Empty;
			TheSearch.SearchString = string.Empty;
			HyperPager1.CurrentPageIndex = 0;
			HyperGrid1.SelectedIndex = 0;
			GenerateGrid();
			ShowSearchRow = false;
		}

		/// <summary>
		/// Handles the RegenerateGrid event of the HyperGrid1 control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
		{
			GenerateGrid();
		}

		/// <summary>
		/// Event handler for the Delete button
		/// </summary>
		protected void DeleteNewsItemIcon_Click(object sender, EventArgs e)
		{
			// In Deleted mode this permanently purges the checked items; otherwise it marks them
			// deleted. A failure on one item does not stop the others.
			foreach (int NewsItemID in HyperGrid1.CheckedRowIntegers)
			{
				try
				{
					if (Mode == Modes.Deleted)
					{
						NewsItemEntity.PurgeFromDatabase(NewsItemID);
					}
					else
					{
						NewsItemEntity NewsItem = NewsItemEntityBase.Get(NewsItemID);
						NewsItem.MarkDeleted(UserHelper.ManagementUser.UserData, true);
					}
				}
				catch
				{
				}
			}

			// Any deletion removes the cache entry stored under this key.
			Cache.Remove("{118264DC-03AD-4d52-819F-803FD1E66EEC}");

			GenerateGrid();
		}

		/// <summary>
		/// Event handler for the Un-Delete button
		/// </summary>
		public void UnDeleteIcon_Click(object sender, EventArgs e)
		{
			foreach (int NewsItemID in HyperGrid1.CheckedRowIntegers)
				NewsItemEntity.Undelete(UserHelper.ManagementUser.UserData, NewsItemID);

			GenerateGrid();
		}

		/// <summary>
		/// Handles the Click event of the RefreshIcon control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void RefreshIcon_Click(object sender, EventArgs e)
		{
			try
			{
				// The "auto" event argument marks an automatic refresh. Autofocus is turned off so
				// the grid does not take focus.
				if (Request.Form["__EVENTARGUMENT"] == "auto")
				{
					HyperGrid1.UseAutoFocus = false;
				}

				GenerateGrid();
			}
			catch { }
		}

		#region Nested type: SearchVars

		/// <summary>
		/// Serializable class to store data in the session.
		/// This is done so that when the user navigates away from the page to
		/// another page, then returns to this one, the filter can be
		/// restored without a database hit
		/// </summary>
		[Serializable]
		private class SearchVars
		{
			/// <summary>
			/// Session key for the single per-session instance.
			/// </summary>
			private const string instanceguid = "0C4A199E-00DD-4b74-812A-8F83AD7DEAEE";
			public Modes Mode;
			public string SearchString;

			/// <summary>
			/// Private, so instances come only from LocalInstance.
			/// </summary>
			private SearchVars()
			{
			}

			public static SearchVars LocalInstance
			{
				get
				{
					var tmp = HttpContext.Current.Session[instanceguid] as SearchVars;
					if (tmp == null)
					{
						tmp = new SearchVars();
						HttpContext.Current.Session[instanceguid] = tmp;
					}

					return tmp;
				}
			}

			public bool IsSearching
			{
				// Both null and empty mean no search.
				get { return !String.IsNullOrEmpty(SearchString); }
			}

			/// <summary>
			/// Sets the context of the filter based on the current mode this page is in.
			/// </summary>
			/// <param name="newMode">The new mode.</param>
			public void SetContext(Modes newMode)
			{
				if (Mode != newMode)
				{
					SearchString = null;
					Mode = newMode;
				}
			}
		}

		#endregion
	}
}
