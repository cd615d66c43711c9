/*
 * Shows a sortable grid of the groups in each department, with agent counts, active ticket and
 * chat counts, and a round-robin flag. Groups and departments that are deleted or internal are
 * skipped. The sort field and order live in session state. GenerateGrid reads them through
 * GetSortString, rebuilds the columns, orders the rows and binds them. The grid is rebuilt on
 * first load, on postbacks whose target is the update panel, on a sort change, on regenerate
 * requests and after every delete attempt. Delete accepts one checked group that is not
 * front-line, and then only opens a transfer window on the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.WebControls;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.MRS.Settings
{
	public class frmGroups : CustomPage
	{
		protected MenuContext contextMenu;
		protected MenuBar menuBarGroups;
		protected MenuItem btnAdd;
		protected MenuItem btnEdit;
		protected MenuItem btnDelete;
		protected UpdatePanel UpdatePanel1;
		protected HyperGrid HyperGrid1;

		protected override void OnInit(EventArgs e)
		{
			// The sort handler is attached in OnInit so it is in place before postback events for
			// the grid are raised.
			this.HyperGrid1.SortChanged += new HyperGrid.SortChangedEventHandler(this.HyperGrid1_SortChanged);
			this.HyperGrid1.SortDownImg = UserHelper.SelectedSkinVPath + "Images/Misc/down.gif";
			this.HyperGrid1.SortUpImg = UserHelper.SelectedSkinVPath + "Images/Misc/up.gif";
			base.OnInit(e);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			Title = GlobalStrings.Groups;

			contextMenu.CreateContext(HyperGrid1, new MenuBar[] { menuBarGroups });

			// __EVENTTARGET names the control that caused the postback. Other postbacks, such as
			// button clicks, rebuild the grid in their own handlers instead.
			string updatePanelControlId = Request.Form["__EVENTTARGET"];
			if (!IsPostBack || (updatePanelControlId != null && updatePanelControlId.Equals(UpdatePanel1.UniqueID)))
			{
				GenerateGrid();
			}
		}

		protected void HyperGrid1_SortChanged(object sender, HyperGrid.SortChangedEventArgs args)
		{
			// A SortString such as "Users desc" gives SortField "Users" and SortOrder "DESC". Any
			// string not ending in "desc" is treated as ascending.
			SortField = args.SortString.Split(' ')[0];
			SortOrder = args.SortString.EndsWithInvariant("desc") ? "DESC" : "ASC";
			GenerateGrid();
		}

		public string GetSortString()
		{
			if (SortField.IsNullOrEmpty())
			{
				SortField = "Default";
			}
			if (SortOrder.IsNullOrEmpty())
			{
				SortOrder = "ASC";
			}

			// The field is matched case-insensitively, so "users" with order "DESC" returns "Users
			// DESC". GenerateGrid then lowercases that to "users desc". "Default" and unknown
			// fields fall back to sorting by group name.
			switch (SortField.ToLowerInvariant())
			{
				case "default":
				case "groupname":
					return "GroupName " + SortOrder;
				case "departmentname":
					return "DepartmentName " + SortOrder;
				case "users":
					return "Users " + SortOrder;
				case "tickets":
					return "Tickets " + SortOrder;
				case "chats":
					return "Chats " + SortOrder;
				case "isroundrobin":
					return "IsRoundRobin " + SortOrder;
				default:
					return "GroupName " + SortOrder;
			}
		}

		/// <summary>
		/// Holds one row per group. The names are translated when read, so name sorting follows the
		/// translated text. The counts and flag are filled in by GenerateGrid through an object
		/// initializer.
		/// </summary>
		protected class gridItem
		{
			private readonly DepartmentEntity TheDepartment;
			private readonly GroupEntity TheGroup;
			
			public gridItem(DepartmentEntity _d, GroupEntity _g)
			{
				TheDepartment = _d;
				TheGroup = _g;
			}

			public int GroupID
			{
				get { return TheGroup.GroupID; }
			}

			public string GroupName
			{
				get { return TheGroup.GroupName.GetTranslation(); }
			}

			public string DepartmentName
			{
				get { return TheDepartment.DisplayName.GetTranslation(); }
			}

			/// <summary>
			/// Set to true when at least one user of the group is counted in round robin.
			/// </summary>
			public bool IsRoundRobin { get; set; }

			public int Users { get; set; }

			public int Tickets { get; set; }
			
			public int Chats { get; set; }
		}

		public void SetupGrid()
		{
			HyperGrid1.Columns.Clear();
			// GroupID fills the URL, so group 7 links to frmGroup.aspx?groupid=7. The same column
			// is used as the double-click target.
			HGUrlColumn frontColumn = new HGUrlColumn("GroupID", "~/Settings/frmGroup.aspx?groupid={0}");
			HyperGrid1.Columns.Add(frontColumn);
			HyperGrid1.DoubleClickUrlColumn = frontColumn;
			// The checkbox column is keyed by GroupID. It supplies the IDs that btnDelete_Click
			// reads from CheckedRowIntegers.
			HyperGrid1.AddColumn(new HGCheckBoxColumn("GroupID"));

			HGDataColumn hgGroupName = new HGDataColumn("GroupName", GlobalStrings.GroupName);
			hgGroupName.SortingEnabled = true;
			hgGroupName.DataField = "GroupName";
			// These strings come back as args.SortString in HyperGrid1_SortChanged. Their first
			// word must match a case in GetSortString, or the sort falls back to group name.
			hgGroupName.EnableSorting("GroupName asc", "GroupName desc");
			HyperGrid1.Columns.Add(hgGroupName);

			HGDataColumn hgDepartmentName = new HGDataColumn("DepartmentName", GlobalStrings.Department);
			hgDepartmentName.SortingEnabled = true;
			hgDepartmentName.DataField = "DepartmentName";
			hgDepartmentName.EnableSorting("DepartmentName asc", "DepartmentName desc");
			HyperGrid1.Columns.Add(hgDepartmentName);

			HGDataColumn hgRoundRobin = new HGDataColumn("IsRoundRobin", GlobalStrings.RoundRobin);
			hgRoundRobin.SortingEnabled = true;
			hgRoundRobin.DataField = "IsRoundRobin";
			hgRoundRobin.EnableSorting("IsRoundRobin asc", "IsRoundRobin desc");
			hgRoundRobin.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center;
			HyperGrid1.Columns.Add(hgRoundRobin);

			HGNumberColumn hgUsers = new HGNumberColumn("Users", GlobalStrings.Agents);
			hgUsers.SortingEnabled = true;
			hgUsers.DataField = "Users";
			hgUsers.EnableSorting("Users asc", "Users desc");
			HyperGrid1.Columns.Add(hgUsers);

			HGNumberColumn hgTickets = new HGNumberColumn("Tickets", GlobalStrings.ActiveTickets);
			hgTickets.SortingEnabled = true;
			hgTickets.DataField = "Tickets";
			hgTickets.EnableSorting("Tickets asc", "Tickets desc");
			HyperGrid1.Columns.Add(hgTickets);

			HGNumberColumn hgChats = new HGNumberColumn("Chats", GlobalStrings.ActiveLiveChats);
			hgChats.SortingEnabled = true;
			hgChats.DataField = "Chats";
			hgChats.EnableSorting("Chats asc", "Chats desc");
			HyperGrid1.Columns.Add(hgChats);
		}

		// List with special values for chats, tickets, users, round robin
		// Order by that
		// Then move the groups with a count of 0 to the bottom
		// Then display all of it
		private void GenerateGrid()
		{
			SetupGrid();
			List<gridItem> alldata = new List<gridItem>();
			// Each dictionary is keyed by GroupID. A group missing from a dictionary gets 0
			// through GetValueOrDefault.
			Dictionary<int, int> groupUserCounts = Counts.GetUserCountsByGroup();
			Dictionary<int, int> roundRobinCounts = Counts.GetUserCountsInRoundRobinByGroup();
			Dictionary<int, int> ticketCounts = Counts.GetAllActiveTicketsByGroup();
			Dictionary<int, int> chatCounts = Counts.GetAllActiveChatsByGroup();

			foreach (DepartmentEntity dept in DepartmentEntity.Cache.GetAll())
			{
				if (dept.IsDeleted || dept.IsInternal)
					continue;
				foreach (GroupEntity group in GroupEntity.Cache.GetByDepartment(dept.DepartmentID))
				{
					if (group.IsDeleted || group.IsInternal)
						continue;
					
					// IsRoundRobin is derived from the round-robin user count being above zero,
					// not stored directly.
					alldata.Add(new gridItem(dept, group) { Users = groupUserCounts.GetValueOrDefault(group.GroupID), IsRoundRobin = roundRobinCounts.GetValueOrDefault(group.GroupID) > 0, Tickets = ticketCounts.GetValueOrDefault(group.GroupID), Chats = chatCounts.GetValueOrDefault(group.GroupID) });
				}
			}

			switch (GetSortString().ToLowerInvariant())
			{
				case "groupname asc":
					alldata = alldata.OrderBy(p => p.GroupName).ToList();
					break;
				case "groupname desc":
					alldata = alldata.OrderByDescending(p => p.GroupName).ToList();
					break;
				case "departmentname asc":
					alldata = alldata.OrderBy(p => p.DepartmentName).ToList();
					break;
				case "departmentname desc":
					alldata = alldata.OrderByDescending(p => p.DepartmentName).ToList();
					break;
				case "users asc":
					// Groups with a positive count are ordered, and groups with zero are appended
					// in their enumeration order. Zero groups therefore stay at the bottom in both
					// directions. For counts 3, 0, 1: ascending gives 1, 3, 0 and descending gives
					// 3, 1, 0.
					alldata = alldata.Where(p=>p.Users > 0).OrderBy(p => p.Users).Concat(alldata.Where(p=>p.Users == 0)).ToList();
					break;
				case "users desc":
					alldata = alldata.Where(p=>p.Users > 0).OrderByDescending(p => p.Users).Concat(alldata.Where(p => p.Users == 0)).ToList();
					break;
				case "tickets asc":
					alldata = alldata.Where(p => p.Tickets > 0).OrderBy(p => p.Tickets).Concat(alldata.Where(p => p.Tickets == 0)).ToList();
					break;
				case "tickets desc":
					alldata = alldata.Where(p => p.Tickets > 0).OrderByDescending(p => p.Tickets).Concat(alldata.Where(p => p.Tickets == 0)).ToList();
					break;
				case "chats asc":
					alldata = alldata.Where(p => p.Chats > 0).OrderBy(p => p.Chats).Concat(alldata.Where(p => p.Chats == 0)).ToList();
					break;
				case "chats desc":
					alldata = alldata.Where(p => p.Chats > 0).OrderByDescending(p => p.Chats).Concat(alldata.Where(p => p.Chats == 0)).ToList();
					break;
				case "isroundrobin asc":
					// Ordering a bool puts false before true, so ascending lists groups without
					// round robin first.
					alldata = alldata.OrderBy(p => p.IsRoundRobin).ToList();
					break;
				case "isroundrobin desc":
					alldata = alldata.OrderByDescending(p => p.IsRoundRobin).ToList();
					break;
				default:
					alldata = alldata.OrderBy(p => p.GroupName).ToList();
					break;
			}

			(Master as EvbeDex.MasterPages.V5.Inner).SetSecondaryTitle(string.Format(GlobalStrings.GridCounter, alldata.Count));
			HyperGrid1.QuickBind(alldata);
		}

		protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
		{
			GenerateGrid();
		}

		protected void btnDelete_Click(object sender, EventArgs e)
		{
			List<int> Checks = HyperGrid1.CheckedRowIntegers;
			// With nothing checked, the grid is simply redrawn and no message is shown.
			if (Checks.Count == 0)
			{
				GenerateGrid();
				return;
			}
			else if (Checks.Count > 1)
			{
				// Only one group can go to the delete window at a time, so selecting several only
				// shows the error.
				ResultFailure = GlobalStrings.DeleteErrorText;
				GenerateGrid();
				return;
			}

			GroupEntity entity = GroupEntity.Cache.Get(Checks[0]);
			// Front-line groups are refused before any window opens.
			if (entity.IsFrontLine)
			{
				ResultFailure = Strings.Settings.frmGroups.ErrorDeleteFrontLineGroup;
				GenerateGrid();
				return;
			}

			// Nothing is deleted here. The handler only registers a script that opens the transfer
			// modal. For id 7 the URL is Settings/Modals/frmDeleteTransfer.aspx?type=group&id=7
			// under the app path.
			ScriptManager.RegisterClientScriptBlock(this, GetType(), "TransferWindow", string.Format("ShowDeleteTransferWindow('{0}');", WebPath.VirtualAppPath + "Settings/Modals/frmDeleteTransfer.aspx?type=group&id=" + Checks[0]), true);
			GenerateGrid();
		}

		/// <summary>
		/// Stored in session, so the chosen sort persists across requests for the user. A missing
		/// or empty value is written back as "Default".
		/// </summary>
		public string SortField
		{
			get
			{
				string field = (Session["GroupsSortField"] ?? "") as string;
				if (field.IsNullOrEmpty())
				{
					Session["GroupsSortField"] = "Default";
					return "Default";
				}
				return field;
			}
			set { Session["GroupsSortField"] = value; }
		}
		public string SortOrder
		{
			get
			{
				// The null-coalescing and the empty check together turn an unset session entry
				// into "ASC", which is stored for later reads.
				string order = (Session["GroupsSortOrder"] ?? "") as string;
				if (order.IsNullOrEmpty())
				{
					Session["GroupsSortOrder"] = "ASC";
					return "ASC";
				}
				return order;
			}
			set { Session["GroupsSortOrder"] = value; }
		}
	}
}
