/*
 * Lists every department that is neither deleted nor internal in a checkable, sortable grid,
 * showing its mail login and its agent, active ticket and active chat counts. The first request,
 * postbacks aimed at UpdatePanel1, and the sort, regenerate, clone-error and delete handlers all
 * rebuild the grid through GenerateGrid. GenerateGrid recreates the columns, fills rows from three
 * count dictionaries, sorts them and binds them. The sort column and direction are kept in session
 * through SortField and SortOrder, so they survive postbacks: HyperGrid1_SortChanged writes them
 * and GetSortString reads them. Clone and delete act on the checked department IDs and need
 * exactly one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using EvbeDex.Web.WebControls;
using EvbeDex.HyperControls;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.HelperClasses.Translation;
using BridaNix.Data.SpecialQueries;

namespace BridaNix.MRS.Settings
{
	public class frmDepartments : CustomPage
	{
		protected MenuContext contextMenu;
		protected MenuBar menuBarDepartments;
		protected MenuItem btnAdd;
		protected MenuItem btnEdit;
		protected MenuItem btnCloneDepartment;
		protected MenuItem btnDelete;
		protected UpdatePanel UpdatePanel1;
		protected HyperGrid HyperGrid1;

		#region Event Handlers

		/// <summary>
		/// The sort handler and sort images are attached here, before Page_Load and before postback
		/// events are raised, so a sort click on a postback reaches HyperGrid1_SortChanged.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			HyperGrid1.SortChanged += HyperGrid1_SortChanged;
			HyperGrid1.SortDownImg = UserHelper.SelectedSkinVPath + "Images/Misc/down.gif";
			HyperGrid1.SortUpImg = UserHelper.SelectedSkinVPath + "Images/Misc/up.gif";
			btnCloneDepartment.Click += CloneDepartment;
			base.OnInit(e);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			contextMenu.CreateContext(HyperGrid1, menuBarDepartments);
			Title = GlobalStrings.Departments;

			var sourceControl = Request.Form["__EVENTTARGET"];
			// Other postbacks skip the rebuild here because each of their handlers calls
			// GenerateGrid itself, so the grid is not built twice.
			if (!IsPostBack || sourceControl != null && sourceControl.Equals(UpdatePanel1.UniqueID))
			{
				GenerateGrid();
			}
		}

		protected void HyperGrid1_SortChanged(object sender, HyperGrid.SortChangedEventArgs args)
		{
			// The grid sends strings set by EnableSorting in SetupGrid: "Users desc" gives field
			// "Users" and order "DESC", and anything not ending in "desc" gives "ASC".
			SortField = args.SortString.Split(' ')[0];
			SortOrder = args.SortString.EndsWithInvariant("desc") ? "DESC" : "ASC";
			//Rebind our grid
			GenerateGrid();
		}

		/// <summary>
		/// Builds the key that GenerateGrid switches on. The field match ignores case, and
		/// "Default" or any unknown field becomes DisplayName. The order is appended unchanged, so
		/// "Tickets" with "DESC" yields "Tickets DESC", which GenerateGrid lowercases before
		/// matching.
		/// </summary>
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

			switch (SortField.ToLowerInvariant())
			{
				case "default":
				case "displayname":
					return "DisplayName " + SortOrder;

				case "users":
					return "Users " + SortOrder;

				case "tickets":
					return "Tickets " + SortOrder;

				case "chats":
					return "Chats " + SortOrder;

				case "popaccount":
					return "PopAccount " + SortOrder;

				default:
					return "DisplayName " + SortOrder;
			}
		}

		protected void CloneDepartment(object sender, EventArgs e)
		{
			var list = HyperGrid1.CheckedRowIntegers;
			// Cloning needs exactly one checked row; none or several show the clone error and
			// redraw the grid instead of redirecting.
			if (list.Count != 1)
			{
				ResultFailure = GlobalStrings.CloneErrorText;
				GenerateGrid();
				return;
			}
			Response.Redirect(string.Format("{0}Settings/frmDepartment.aspx?clone=true&deptid={1}", WebPath.VirtualAppPath, list[0]), true);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Columns are cleared first because every GenerateGrid call runs this, and without
		/// clearing they would pile up on each rebuild.
		/// </summary>
		public void SetupGrid()
		{
			HyperGrid1.Columns.Clear();
			var urlColumn = new HGUrlColumn("DepartmentID", WebPath.VirtualAppPath + "Settings/frmDepartment.aspx?deptid={0}");
			HyperGrid1.Columns.Add(urlColumn);
			HyperGrid1.DoubleClickUrlColumn = urlColumn;
			HyperGrid1.AddColumn(new HGCheckBoxColumn("DepartmentID"));
			var displayNameColumn = new HGDataColumn("DisplayName", GlobalStrings.DepartmentName) { SortingEnabled = true, DataField = "DisplayName" };
			displayNameColumn.EnableSorting("DisplayName asc", "DisplayName desc");
			HyperGrid1.Columns.Add(displayNameColumn);
			// DashOnEmpty displays the empty string that gridItem.PopAccount returns when there is
			// no enabled account.
			var popAccountColumn = new HGDataColumn("PopAccount", Strings.Settings.frmDepartments.PopAccount) { DashOnEmpty = true, SortingEnabled = true, DataField = "PopAccount" };
			popAccountColumn.EnableSorting("PopAccount asc", "PopAccount desc");
			HyperGrid1.Columns.Add(popAccountColumn);
			var usersColumn = new HGNumberColumn("Users", GlobalStrings.Agents) { SortingEnabled = true, DataField = "Users" };
			usersColumn.EnableSorting("Users asc", "Users desc");
			HyperGrid1.Columns.Add(usersColumn);
			var ticketsColumn = new HGNumberColumn("Tickets", GlobalStrings.ActiveTickets) { SortingEnabled = true, DataField = "Tickets" };
			ticketsColumn.EnableSorting("Tickets asc", "Tickets desc");
			HyperGrid1.Columns.Add(ticketsColumn);
			var chatsColumn = new HGNumberColumn("Chats", GlobalStrings.ActiveLiveChats) { SortingEnabled = true, DataField = "Chats" };
			chatsColumn.EnableSorting("Chats asc", "Chats desc");
			HyperGrid1.Columns.Add(chatsColumn);
		}

		/// <summary>
		/// Wraps one department for binding. Users, Tickets and Chats start at zero and are filled
		/// by GenerateGrid, while the other values are read from the entity on every access.
		/// </summary>
		protected class gridItem
		{
			public gridItem(DepartmentEntity _d)
			{
				TheDepartment = _d;
			}
			readonly DepartmentEntity TheDepartment;
			public int DepartmentID { get { return TheDepartment.DepartmentID; } }
			public string DisplayName { get { return TheDepartment.DisplayName.GetTranslation(); } }
			public int Users { get; set; }
			public int Tickets { get; set; }
			public int Chats { get; set; }
			public string IsTicketSetup
			{
				get { return TheDepartment.TicketsEnabled || PopAccount != "-" ? "Active" : "-"; }
			}
			public string IsChatSetup { get { return TheDepartment.ChatEnabled ? "Active" : "-"; } }
			public string PopAccount
			{
				get
				{
					// Only the first account is considered, and its login is returned only when
					// that account is enabled. This query runs on every read, so sorting by this
					// column repeats it many times.
					var accounts = PopAccountEntity.GetByDepartmentID(TheDepartment.DepartmentID, null);
					if (accounts != null && accounts.Count > 0 && accounts[0].IsEnabled)
						return accounts[0].LoginName;
					return "";
				}
			}
		}

		private void GenerateGrid()
		{
			SetupGrid();
			var items = new List<gridItem>();
			var userCountDict = Counts.GetUserCountsByDepartment();
			var activeTicketDict = Counts.GetAllActiveTicketsByDepartment();
			var activeChatsDict = Counts.GetAllActiveChatsByDepartment();
			// A department missing from a count dictionary keeps its count of zero, because the
			// property is set only when TryGetValue succeeds.
			foreach (var d in DepartmentEntity.Cache.GetAll().Where(p => !p.IsDeleted && !p.IsInternal))
			{
				var g = new gridItem(d);
				var tmpValue = 0;
				if (userCountDict.TryGetValue(d.DepartmentID, out tmpValue))
					g.Users = tmpValue;
				if (activeTicketDict.TryGetValue(d.DepartmentID, out tmpValue))
					g.Tickets = tmpValue;
				if (activeChatsDict.TryGetValue(d.DepartmentID, out tmpValue))
					g.Chats = tmpValue;
				items.Add(g);
			}

			switch (GetSortString().ToLowerInvariant())
			{
				case "displayname asc":
					items = items.OrderBy(p => p.DisplayName).ToList();
					break;

				case "displayname desc":
					items = items.OrderByDescending(p => p.DisplayName).ToList();
					break;

				case "users asc":
					// In both directions, rows with a zero count go after the sorted non-zero
					// rows, in list order. For example, users 3, 0, 1 become 1, 3, 0 ascending and
					// 3, 1, 0 descending.
					items = items.Where(p => p.Users > 0).OrderBy(p => p.Users).Concat(items.Where(p => p.Users == 0)).ToList();

					break;

				case "users desc":
					items = items.Where(p => p.Users > 0).OrderByDescending(p => p.Users).Concat(items.Where(p => p.Users == 0)).ToList();
					break;

				case "tickets asc":
					items = items.Where(p => p.Tickets > 0).OrderBy(p => p.Tickets).Concat(items.Where(p => p.Tickets == 0)).ToList();
					break;

				case "tickets desc":
					items = items.Where(p => p.Tickets > 0).OrderByDescending(p => p.Tickets).Concat(items.Where(p => p.Tickets == 0)).ToList();
					break;

				case "chats asc":
					items = items.Where(p => p.Chats > 0).OrderBy(p => p.Chats).Concat(items.Where(p => p.Chats == 0)).ToList();
					break;

				case "chats desc":
					items = items.Where(p => p.Chats > 0).OrderByDescending(p => p.Chats).Concat(items.Where(p => p.Chats == 0)).ToList();
					break;

				case "popaccount asc":
					// Departments without a login are placed last in both directions, in the same
					// way as zero counts.
					items = items.Where(p => p.PopAccount.HasValue()).OrderBy(p => p.PopAccount).Concat(items.Where(p => !p.PopAccount.HasValue())).ToList();
					break;

				case "popaccount desc":
					items = items.Where(p => p.PopAccount.HasValue()).OrderByDescending(p => p.PopAccount).Concat(items.Where(p => !p.PopAccount.HasValue())).ToList();
					break;

				default:
					items = items.OrderBy(p => p.DisplayName).ToList();
					break;
			}

			((Master as EvbeDex.MasterPages.V5.Inner).SetSecondaryTitle(string.Format(GlobalStrings.GridCounter, items.Count)));

			// items.Count was already used for the counter in the secondary title, so it equals
			// the number of bound rows.
			HyperGrid1.QuickBind(items);
		}

		#endregion

		#region "Buttons"

		protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
		{
			GenerateGrid();
		}

		/// <summary>
		/// With no checked row the grid is just redrawn; with several, the delete error is shown.
		/// </summary>
		protected void btnDelete_Click(object sender, EventArgs e)
		{
			var vList = HyperGrid1.CheckedRowIntegers;

			if (vList.Count == 0)
			{
				GenerateGrid();
				return;
			}

			if (vList.Count > 1)
			{
				ResultFailure = GlobalStrings.DeleteErrorText;
				GenerateGrid();
				return;
			}

			var depts = DepartmentEntity.Cache.GetAll().Where(p => !p.IsInternal && !p.IsDeleted);
			// This count includes the department being deleted. With more than one visible
			// department, the delete-transfer modal is opened. Otherwise the plain confirmation
			// opens with RefreshGrid as its callback.
			if (depts.Count() > 1)
			{
				ScriptManager.RegisterClientScriptBlock(this, GetType(), "TransferWindow", string.Format("ShowDeleteTransferWindow('{0}');", WebPath.VirtualAppPath + "Settings/Modals/frmDeleteTransfer.aspx?type=department&id=" + vList[0]), true);
			}
			else
			{
				ScriptManager.RegisterStartupScript(this, GetType(), "DeleteConfirm",
					string.Format("SpawnHyperWindow('{0}Common/Modals/frmDeleteConfirmation.aspx?type=department&id={1}', 400, 150, RefreshGrid);", WebPath.VirtualAppPath, vList[0]),
					true);
			}

			GenerateGrid();
		}

		#endregion

		/// <summary>
		/// An empty or missing session value is replaced by "Default" and written back, so reads
		/// never return null. The key is shared across every request in the same session.
		/// </summary>
		public string SortField
		{
			// Return the sort column (if set), otherwise set the default sort to "Default"
			// and return "Default".
			get { return ((Session["DepartmentsSortField"] ?? "") as string).IsNullOrEmpty() ? (Session["DepartmentsSortField"] = "Default") as string : Session["DepartmentsSortField"] as string; }
			set { Session["DepartmentsSortField"] = value; }
		}

		/// <summary>
		/// As with SortField, an empty value becomes "ASC" and is stored back into session.
		/// </summary>
		public string SortOrder
		{
			// Return the sort order (if set), otherwise set the default sort order to Ascending
			// and return "ASC".
			get { return ((Session["DepartmentsSortOrder"] ?? "") as string).IsNullOrEmpty() ? (Session["DepartmentsSortOrder"] = "ASC") as string : Session["DepartmentsSortOrder"] as string; }
			set { Session["DepartmentsSortOrder"] = value; }
		}
	}
}
