namespace BridaNix.MRS.Tickets
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using EvbeDex.HyperControls;
	using EvbeDex.MasterPages.V5;
	using EvbeDex.Web;
	using EvbeDex.Web.Controls;
	using BridaNix.Data;
	using BridaNix.Data.Caching;
	using BridaNix.Data.Enums;
	using BridaNix.Data.SpecialQueries;
	using BridaNix.HelperClasses;
	using BridaNix.HelperClasses.BusinessLogic;
	using BridaNix.HelperClasses.Interface;
	using BridaNix.HelperClasses.Searching;
	using BridaNix.HelperClasses.SessionDataClasses;
	using BridaNix.HelperClasses.Translation;
	using BridaNix.MRS.HelperClasses;
	using BridaNix.MRS.Services;

	/// <summary>
	/// The agents' ticket list, with a preview of the selected ticket: the tickets of the tree node or
	/// link that opened it (agent, queue, group, department, brand, status, deleted or spam, taken from
	/// the query string into TicketGridViewSettings), or the results of the advanced search
	/// (mode=advsearch, TicketSearchParameters.LocalInstance). "lastview=1" shows the view last chosen.
	/// The search row and the page context are kept in SearchVars; checked rows can be transferred,
	/// deleted, marked as spam, purged or restored.
	/// </summary>
	public class frmTickets : CustomPage
	{
		protected ButtonBarIcon btnTransfer;
		protected ButtonBarDeleteIcon btnDelete;
		protected ButtonBarDeleteIcon btnSpam;
		protected ButtonBarDeleteIcon btnPurge;
		protected ButtonBarIcon btnRestore;
		protected ButtonBarIcon btnGridSetup;
		protected ButtonBarIcon SearchIcon;
		protected ButtonBarIcon RefreshIcon;
		protected GlobalizedLabel lblSearch;
		protected HyperTextBox txtSearchString;
		protected DropDownList drpSearchType;
		protected ButtonBarIcon btnGo;
		protected ButtonBarIcon btnClear;
		protected SuperHyperGrid HyperGrid1;
		protected LinkButton lnkRefresh;
		protected SessionKeyField SessionKey;
		protected Label MessageCounterLabel;

		/// <summary>A row of the grid: the ticket with the names and counts its columns show.</summary>
		public class TicketRow
		{
			private readonly TicketEntity ticket;

			public TicketRow(TicketEntity ticket, bool unread)
			{
				this.ticket = ticket;
				Unread = unread;
				UserEntity agent = UserCache.GetByUserID(ticket.UserID);
				AgentName = agent == null ? "" : agent.DisplayName;
				GroupEntity group = GroupCache.Get(ticket.GroupID);
				GroupName = group == null ? "" : TranslationHelper.GetTranslation(group.GroupName);
				DepartmentEntity department = DepartmentCache.Get(ticket.DepartmentID);
				DepartmentName = department == null ? "" : TranslationHelper.GetTranslation(department.DisplayName);
				TicketStatusEntity status = TicketStatusCache.Get(ticket.TicketStatusID);
				StatusName = status == null ? "" : ResourceManagerText(status.DisplayName);
				TicketPriorityEntity priority = TicketPriorityCache.Get(ticket.TicketPriorityID);
				PriorityName = priority == null ? "" : ResourceManagerText(priority.DisplayName);
			}

			private static string ResourceManagerText(string text)
			{
				return EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(text);
			}

			public int TicketID { get { return ticket.TicketID; } }
			public string TicketNumber { get { return ticket.TicketNumber; } }
			public string Subject { get { return ticket.Subject; } }
			public string CustomerEmailAddress { get { return ticket.CustomerEmailAddress; } }
			public DateTime DateOpenedUTC { get { return ticket.DateOpenedUTC; } }
			public int Messages { get { return ticket.ReplyCountIn + ticket.ReplyCountOut; } }
			public TimeSpan Idle { get { return DateTime.UtcNow - ticket.IdleStartTimeUTC; } }
			public bool IsDeleted { get { return ticket.IsDeleted; } }
			public bool Unread { get; private set; }
			public string AgentName { get; private set; }
			public string GroupName { get; private set; }
			public string DepartmentName { get; private set; }
			public string StatusName { get; private set; }
			public string PriorityName { get; private set; }
		}

		protected override void OnInit(EventArgs e)
		{
			btnTransfer.Click += btnTransfer_Click;
			btnDelete.Click += btnDelete_Click;
			btnSpam.Click += btnSpam_Click;
			btnPurge.Click += btnPurge_Click;
			btnRestore.Click += btnRestore_Click;
			btnGo.Click += btnGo_Click;
			btnClear.Click += btnClear_Click;
			RefreshIcon.Click += lnkRefresh_Click;
			lnkRefresh.Click += lnkRefresh_Click;
			base.OnInit(e);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			((InnerSplit)Master).RegisterSuperHyperGridService();
			TicketGridViewSettings settings = TicketGridViewSettings.SessionInstance;
			if (!IsPostBack && Request.QueryString["lastview"] != "1")
				ReadView(settings);
			SearchVars search = SearchVars.LocalInstance;
			search.SetContext(settings.InputBrandID, settings.InputDepartmentID, settings.InputGroupID, settings.InputUserID, settings.InputStatusOpen, settings.InputStatusActive, settings.InputDeleted, settings.InputSpam, settings.ViewMode);

			Title = GetTitle(search);
			bool deletedView = search.IsDeleted == true;
			btnDelete.Visible = !deletedView && UserHelper.ManagementUser.HasPermission(RolePermissionsArea.Tickets, RolePageActionPermissionTypes.Ticket_MarkAsDeleted);
			btnSpam.Visible = !deletedView && UserHelper.ManagementUser.HasPermission(RolePermissionsArea.Tickets, RolePageActionPermissionTypes.Ticket_MarkAsSpam);
			btnPurge.Visible = deletedView && UserHelper.ManagementUser.HasPermission(RolePermissionsArea.Tickets, RolePageActionPermissionTypes.Ticket_PurgeDeleted);
			btnRestore.Visible = deletedView;
			btnTransfer.Visible = !deletedView;
			btnGridSetup.ClientSideScriptOnClick = "ShowGenericRadWindow('" + WebPath.VirtualAppPath + "UserControls/Popups/frmGridSetup.aspx?type=tickets', 320, 410, UpdateGrid);";
			SearchIcon.ClientSideScriptOnClick = "$('.SearchRow').toggle();";

			if (!IsPostBack)
			{
				txtSearchString.Attributes.Add("OnKeyPress", "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(btnGo, string.Empty) + "});");
				drpSearchType.Items.Add(new ListItem(Strings.Tickets.frmTickets.FullText, "fulltext"));
				drpSearchType.Items.Add(new ListItem(GlobalStrings.EmailAddress, "email"));
				drpSearchType.Items.Add(new ListItem(GlobalStrings.TicketNumber, "number"));
				txtSearchString.Text = search.SearchString;
				if (search.SearchType != null)
					drpSearchType.SelectedValue = search.SearchType;
				ShowSearchRow = search.IsSearching;
				ShowGridFooter = true;
				HyperGrid1.UseAutoFocus = false;
				Bind();
			}
		}

		/// <summary>
		/// Takes the view from the query string the tree nodes and links write (TicketNodeContext.GetUrl,
		/// Root.Master, the panels): mode (0, queue or advsearch), UserID, GroupID, DeptID, BrandID,
		/// IsOpen and IsActive (1 or 0; missing is either), IsDeleted and IsSpam (True or False;
		/// missing is False).
		/// </summary>
		private void ReadView(TicketGridViewSettings settings)
		{
			settings.Reset();
			string mode = (Request.QueryString["mode"] ?? "").ToLowerInvariant();
			settings.ViewMode = mode == "advsearch" ? TicketGridViewMode.AdvancedSearch : TicketGridViewMode.Normal;
			settings.InputUserID = QueryNullableInt("UserID");
			settings.InputGroupID = QueryNullableInt("GroupID");
			settings.InputDepartmentID = QueryNullableInt("DeptID");
			settings.InputBrandID = QueryNullableInt("BrandID");
			settings.InputStatusOpen = QueryNullableBool("IsOpen");
			settings.InputStatusActive = QueryNullableBool("IsActive");
			settings.InputDeleted = QueryNullableBool("IsDeleted") ?? false;
			settings.InputSpam = QueryNullableBool("IsSpam") ?? false;
			settings.InputCtrlID = Request.QueryString["ctrl"];
			if (mode == "queue")
			{
				settings.InputUserID = UserEntity.User_Queue;
				settings.InputStatusOpen = true;
				settings.InputStatusActive = true;
			}
		}

		private int? QueryNullableInt(string name)
		{
			int value;
			return int.TryParse(Request.QueryString[name], out value) ? value : (int?)null;
		}

		private bool? QueryNullableBool(string name)
		{
			string value = Request.QueryString[name];
			if (value == "1" || "true".EqualsInvariant(value))
				return true;
			if (value == "0" || "false".EqualsInvariant(value))
				return false;
			return null;
		}

		private string GetTitle(SearchVars search)
		{
			if (search.Mode == TicketGridViewMode.AdvancedSearch)
				return GlobalStrings.AdvancedSearchTickets;
			if (search.IsDeleted == true || search.IsSpam == true)
				return Strings.Tickets.frmTickets.Title_DeletedSpamTickets;
			if (search.UserID == UserEntity.User_Queue)
				return Strings.Tickets.frmTickets.TITLE_Queue;
			if (search.UserID == UserHelper.ManagementUser.UserID)
				return GlobalString("@MyTickets");
			return Strings.Main.frmTickets.Title;
		}

		private void Bind()
		{
			HyperGrid1 = GenerateGrid(HyperGrid1, false, SessionKey.Value);
			MessageCounterLabel.Text = string.Format(GlobalStrings.GenericGridCounter, HyperGrid1.TotalRows);
		}

		/// <summary>Sets up the grid; outside a call back, also binds the rows around the visible one.</summary>
		public static SuperHyperGrid GenerateGrid(SuperHyperGrid grid, bool isCallback, string sessionKey)
		{
			grid.Columns.Clear();
			HGUrlColumn previewColumn = new HGUrlColumn("TicketID", WebPath.VirtualAppPath + "Tickets/frmTicketPreview.aspx?ticketid={0}");
			HGUrlColumn openColumn = new HGUrlColumn("TicketID", "javascript:GenericPopup('" + WebPath.VirtualAppPath + "Tickets/frmTicket.aspx?ticketid={0}&popup=true', 'ticket{0}', 'width=900,height=650,resizable=yes');");
			grid.Columns.Add(previewColumn);
			grid.Columns.Add(openColumn);
			grid.PreviewUrlColumn = previewColumn;
			grid.PreviewPaneCallback = "NavPreviewPane";
			grid.DoubleClickUrlColumn = openColumn;
			grid.Columns.Add(new HGCheckBoxColumn("TicketID"));
			foreach (HGDataColumn column in GridColumnFactory.GenerateColumns(PageIDType.frmTickets))
				grid.AddColumn(column);
			SearchVars search = SearchVars.LocalInstance;
			grid.FlagsColumn = search.IsDeleted == true ? new HGFlagsColumn("Unread", "IsDeleted") : new HGFlagsColumn("Unread");
			grid.UseAutoSelect = !isCallback;
			grid.SessionKey = sessionKey;
			grid.WebService = typeof(svcLocalGrid) + ".GetData";
			grid.WebServiceKey = "frmTickets";
			grid.CounterLabelID = "ctl00_CntPH_MessageCounterLabel";
			if (isCallback)
			{
				grid.StartRow = 0;
				return grid;
			}

			int startRow = Math.Max(0, grid.VisibleRow - 50);
			int totalRows;
			grid.DataSource = GetGridDataSource(out totalRows, startRow, grid.VisibleRow + 75);
			grid.dirtyKey = DateTime.UtcNow.Ticks.ToString();
			grid.StartRow = startRow;
			grid.TotalRows = totalRows;
			grid.DataBind();
			return grid;
		}

		/// <summary>The rows from startRow up to endRow of the current view, and the count of all.</summary>
		public static List<TicketRow> GetGridDataSource(out int totalRows, int startRow, int endRow)
		{
			TicketSearchParameters parameters = GetSearchParameters(SearchVars.LocalInstance);
			List<TicketEntity> tickets = TicketLists.AdvancedSearch(parameters, 0, endRow, out totalRows, UserHelper.ManagementUser.UserID).Skip(startRow).ToList();
			Dictionary<int, bool> read = TicketReadFlagEntity.IsReadMultiple(UserHelper.ManagementUser.UserID, tickets.Select(t => t.TicketID).ToList());
			bool isRead;
			return tickets.Select(t => new TicketRow(t, !(read.TryGetValue(t.TicketID, out isRead) && isRead))).ToList();
		}

		/// <summary>
		/// The query of the view: the advanced search as it was saved, or the context's filters with
		/// no date limits; the search row adds its words, address or number.
		/// </summary>
		private static TicketSearchParameters GetSearchParameters(SearchVars search)
		{
			if (search.Mode == TicketGridViewMode.AdvancedSearch)
				return TicketSearchParameters.LocalInstance;

			TicketSearchParameters parameters = new TicketSearchParameters
			{
				BrandID = search.BrandID,
				DepartmentID = search.DepartmentID,
				GroupID = search.GroupID,
				UserID = search.UserID,
				IsOpen = search.IsOpen,
				IsActive = search.IsActive,
				IsDeleted = search.IsDeleted,
				IsSpam = search.IsSpam,
				DateStartUTC = null,
				DateEndUTC = null
			};
			if (search.IsSearching)
			{
				switch (search.SearchType)
				{
					case "email":
						parameters.EmailAddress = search.SearchString;
						break;
					case "number":
						parameters.TicketNumber = search.SearchString;
						break;
					default:
						parameters.SearchString_StorageOnly = search.SearchString;
						parameters.SearchStringTokenList = SearchHelper.GetTokenList(search.SearchString, false) ?? "";
						parameters.MaxResults = search.MaxResults;
						break;
				}
			}
			return parameters;
		}

		private void lnkRefresh_Click(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(SessionObjects.TransferTicketErrorMessage))
			{
				ResultFailure = SessionObjects.TransferTicketErrorMessage;
				SessionObjects.TransferTicketErrorMessage = null;
			}
			Bind();
		}

		private void btnGo_Click(object sender, EventArgs e)
		{
			SearchVars search = SearchVars.LocalInstance;
			search.SearchString = txtSearchString.Text.Trim();
			search.SearchType = drpSearchType.SelectedValue;
			search.PageNumber = 0;
			ShowSearchRow = true;
			HyperGrid1.SelectedIndex = 0;
			Bind();
		}

		private void btnClear_Click(object sender, EventArgs e)
		{
			SearchVars.LocalInstance.SearchString = null;
			txtSearchString.Text = string.Empty;
			ShowSearchRow = false;
			HyperGrid1.SelectedIndex = 0;
			Bind();
		}

		/// <summary>Hands the checked tickets to the transfer pop-up, which transfers them all.</summary>
		private void btnTransfer_Click(object sender, EventArgs e)
		{
			List<int> ticketIds = HyperGrid1.CheckedRowIntegers;
			if (ticketIds.Count == 0)
			{
				ResultFailure = Strings.Tickets.frmTickets.InsufficientItemsSelected;
			}
			else
			{
				Session["--BulkTickets--"] = ticketIds.ToArray();
				ScriptManager.RegisterStartupScript(this, GetType(), "BulkTransfer", "ShowGenericRadWindow('" + WebPath.VirtualAppPath + "UserControls/Popups/frmTransferTicket.aspx?bulk=true', 290, 500, UpdateGrid);", true);
			}
			Bind();
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			if (UserHelper.ManagementUser.HasPermission(RolePermissionsArea.Tickets, RolePageActionPermissionTypes.Ticket_MarkAsDeleted))
				foreach (int ticketId in HyperGrid1.CheckedRowIntegers)
					TicketHandling.MarkAsDeleted(ticketId, UserHelper.ManagementUser.UserID, false, BridaNix.Data.HelperClasses.InterfaceUsedTypes.AgentWebInterface);
			AfterChange();
		}

		private void btnSpam_Click(object sender, EventArgs e)
		{
			if (UserHelper.ManagementUser.HasPermission(RolePermissionsArea.Tickets, RolePageActionPermissionTypes.Ticket_MarkAsSpam))
				foreach (int ticketId in HyperGrid1.CheckedRowIntegers)
					TicketHandling.MarkAsDeleted(ticketId, UserHelper.ManagementUser.UserID, true, BridaNix.Data.HelperClasses.InterfaceUsedTypes.AgentWebInterface);
			AfterChange();
		}

		private void btnPurge_Click(object sender, EventArgs e)
		{
			if (UserHelper.ManagementUser.HasPermission(RolePermissionsArea.Tickets, RolePageActionPermissionTypes.Ticket_PurgeDeleted))
				foreach (int ticketId in HyperGrid1.CheckedRowIntegers)
					TicketHandling.PurgeDeletedTicket(ticketId, UserHelper.ManagementUser.UserID);
			AfterChange();
		}

		/// <summary>Undeletes the checked tickets as the ticket's own Undelete does: open again and assigned.</summary>
		private void btnRestore_Click(object sender, EventArgs e)
		{
			foreach (int ticketId in HyperGrid1.CheckedRowIntegers)
			{
				TicketEntity ticket = TicketEntity.Get(ticketId);
				if (ticket == null)
					continue;
				ticket.IsDeleted = false;
				ticket.IsSpam = false;
				ticket.TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Open;
				ticket.Save(UserHelper.ManagementUser.UserID, BridaNix.Data.HelperClasses.InterfaceUsedTypes.AgentWebInterface);
				TicketHandling.EnsureTicketAssigned(ticket, null);
			}
			AfterChange();
		}

		private void AfterChange()
		{
			HyperGrid1.SelectedIndex = -1;
			Bind();
		}
	}
}
