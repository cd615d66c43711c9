/*
 * Shows the groups an agent belongs to in two grids and lets the agent switch each group on or off
 * for tickets (HyperGrid1) or chats (HyperGrid2). The chat grid only lists groups whose department
 * has chat enabled and whose chat weight is above zero. Page_Load resolves the mode and the agent,
 * binds the grids on first load, and handles ToggleActive postbacks raised from either grid's link
 * column. The button handlers act on the checked rows. Every change writes through UserHandling
 * and then calls GenerateGrid so the grids show the new state. Chat changes also reset the chat
 * status cache.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings
{
	public partial class frmActiveGroupList : CustomPage
	{
		/// <summary>
		/// Defaults to tickets, and only a mode of "chat" changes it.
		/// </summary>
		private Modes Mode = Modes.Ticket;
		private int UserID;

		protected void Page_Load(object sender, EventArgs e)
		{
			//Setup the tabs
			TabStrip.MultiPageID = MP1.UniqueID;

			// A missing or unknown mode falls through to the ticket case, which selects the ticket
			// tab and page. The chat case leaves the tab selection as the markup set it.
			switch (Request.QueryString["mode"])
			{
				case "chat":
					Mode = Modes.Chat;
					break;
				case "ticket":
				default:
					TabStrip.SelectedIndex = tabTickets.Index;
					MP1.SelectedIndex = tabTickets.Index;
					break;
			}

			// A zero agentid, or any caller who is not a system admin, falls back to the signed-in
			// user, so only admins can act on another agent's groups.
			UserID = GetQueryInt("agentid");
			if (!UserHelper.ManagementUser.IsSysAdmin || UserID == 0) UserID = UserHelper.ManagementUser.UserID;

			// The grids are bound here only on the first request. On postbacks they are rebound
			// after each change below.
			if (!IsPostBack)
			{
				GenerateGrid();
			}

			// Viewing another agent's groups puts that agent's user name into the title format
			// string.
			if (UserID != UserHelper.ManagementUser.UserID)
				Title = string.Format(Mode == Modes.Chat ? Strings.Settings.frmActiveGroupList.TitleChatWithAgent : Strings.Settings.frmActiveGroupList.TitleTicketWithAgent, UserCache.GetByUserID(UserID).UserName);
			else
				Title = Mode == Modes.Chat ? Strings.Settings.frmActiveGroupList.TitleChat : Strings.Settings.frmActiveGroupList.TitleTicket;

			//Handle post
			if (Request.Form["__EVENTTARGET"] != null && Request.Form["__EVENTARGUMENT"] != null)
			{
				// The argument has the form ToggleActive=wasActive,groupId, built by the link
				// column in SetupGrid. For example, "ToggleActive=True,12" on UP1 turns tickets
				// off for group 12. The target names the panel, which tells the ticket grid from
				// the chat grid.
				if (Request.Form["__EVENTTARGET"] == UP1.UniqueID && Request.Form["__EVENTARGUMENT"].StartsWith("ToggleActive"))
				{
					var chunks = Request.Form["__EVENTARGUMENT"].Split('=');
					var toggleInfo = chunks.Length >= 2 ? chunks[1] : "";
					var pieces = toggleInfo.Split(',');

					// A short or malformed argument leaves groupid at -1 and wasActive false. If
					// no group is found, nothing is changed, but the grid is still rebuilt.
					var groupid = -1;
					var wasActive = false;
					if (pieces.Length >= 2)
					{
						bool.TryParse(pieces[0], out wasActive);
						int.TryParse(pieces[1], out groupid);
					}

					var group = GroupCache.Get(groupid);
					if (group != null)
					{
						// wasActive is the state shown when the page was rendered, so the toggle
						// flips it. Pending tickets are only fetched when switching on.
						if (wasActive)
						{
							UserHandling.SetReceivingTickets(group.DepartmentID, group.GroupID, UserID, false);
						}
						else
						{
							UserHandling.SetReceivingTickets(group.DepartmentID, group.GroupID, UserID, true);
							//Grab pending tickets if group is now set to active and agent set to active in the group
							UserHandling.GetTicketsFromQueue(UserID, group.GroupID);
						}
					}
					GenerateGrid();
				}
				else if (Request.Form["__EVENTTARGET"] == UpdatePanel1.UniqueID && Request.Form["__EVENTARGUMENT"].StartsWith("ToggleActive"))
				{
					var chunks = Request.Form["__EVENTARGUMENT"].Split('=');
					var toggleInfo = chunks.Length >= 2 ? chunks[1] : "";
					var pieces = toggleInfo.Split(',');

					var groupid = -1;
					var wasActive = false;
					if (pieces.Length >= 2)
					{
						bool.TryParse(pieces[0], out wasActive);
						int.TryParse(pieces[1], out groupid);
					}

					var group = GroupCache.Get(groupid);
					if (group != null)
					{
						if (wasActive)
						{
							//Toggle off receiving chats
							UserHandling.SetReceivingChats(group.DepartmentID, group.GroupID, UserID, false);

							// This check runs after the group has been switched off. If no
							// membership is still active for chats, the AFK setting is cleared so
							// the agent isn't left marked away with nothing to be away from.
							var anyActive = false;
							foreach (var uig in UserInGroupCache.GetByUserID(UserID))
							{
								if (uig.IsActiveForChats) anyActive = true;
							}
							if (!anyActive)
							{
								UserSettingEntity.SetSetting(UserID, UserSettingEntity.Keys.AFK, false);
								AFKStatusCache.InvalidateAFKStatuses();
							}
						}
						else
						{
							UserHandling.SetReceivingChats(group.DepartmentID, group.GroupID, UserID, true);
							//Grab pending chats if group is now set to active and agent set to active in the group
							UserHandling.GetChatsFromQueue(UserID, group.GroupID);
						}
						// Reset after either direction so chat status readers pick up the new
						// receiving state.
						HelperClasses.HTTPHandlers.ChatScriptingHandler.ResetChatStatusCache();
					}
					GenerateGrid();
				}
			}

			//Update the back link
			BackIcon.Visible = UserHelper.ManagementUser.IsSysAdmin && Request["back"] == "true";
			// The back link returns to the list page in the same mode. It is shown only to admins
			// who arrived with back=true.
			if (Mode == Modes.Chat)
				BackIcon.NavigateURL = "frmActiveGroupLists.aspx?mode=chat";
			else
				BackIcon.NavigateURL = "frmActiveGroupLists.aspx?mode=ticket";
		}

		/// <summary>
		/// Columns are set up before binding on every call. Rows come from the user's memberships,
		/// and a membership whose group is not in the group dictionary is skipped. Only the ticket
		/// list is sorted; chat rows keep membership order.
		/// </summary>
		private void GenerateGrid()
		{
			SetupGrid();
			var list = new List<gridData>();
			var listChat = new List<gridData>();

			var groups = GroupCache.GetDictionary(true);
			var depts = DepartmentCache.GetDictionary(true);

			// Read once and copied into every row, so all rows show the same AFK state.
			var afk = UserSettingsCache.GetBoolSetting(UserID, UserSettingEntity.Keys.AFK, false);

			foreach (var uig in UserInGroupCache.GetByUserID(UserID))
			{
				GroupEntity g;
				if (!groups.TryGetValue(uig.GroupID, out g)) continue;
				var row = new gridData() { AFK = afk, Group = g, Relation = uig, Page = this, Dept = depts[g.DepartmentID] };

				list.Add(row);
				if (row.ShowForChat) listChat.Add(row);
			}

			list.Sort();

			HyperGrid1.QuickBind(list);
			HyperGrid2.QuickBind(listChat);
		}

		/// <summary>
		/// One row per membership. The grid columns in SetupGrid bind to these properties by name.
		/// </summary>
		private class gridData : IComparable<gridData>
		{
			public bool AFK;
			public DepartmentEntity Dept;
			public GroupEntity Group;
			public CustomPage Page;
			public UserInGroupEntity Relation;

			public int GroupID { get { return Group.GroupID; } }
			/// <summary>
			/// AFK only matters for a group that is active for chats. An inactive group shows the
			/// inactive icon whatever the AFK flag is.
			/// </summary>
			public string StatusImageChat
			{
				get
				{
					if (Relation.IsActiveForChats && AFK) return "AgentStatusAFK.gif";
					if (Relation.IsActiveForChats) return "AgentStatusActiveAll.gif";
					return "AgentStatusInactive.gif";
				}
			}
			public string StatusImageTicket { get { return Relation.IsActiveForTickets ? "AgentStatusActiveAll.gif" : "AgentStatusInactive.gif"; } }
			public string GroupName { get { return Group.GroupName; } }
			public string DepartmentName { get { return Dept.DisplayName; } }
			public string GroupStatusChat
			{
				get
				{
					// Apostrophes are stripped from the status text.
					if (Relation.IsActiveForChats && AFK) return Strings.Settings.frmActiveGroupList.ActiveAFK.Replace("'", "");
					if (Relation.IsActiveForChats) return Strings.Settings.frmActiveGroupList.ActiveYes.Replace("'", "");
					return Strings.Settings.frmActiveGroupList.ActiveNo.Replace("'", "");
				}
			}
			public string GroupStatusTicket { get { return Relation.IsActiveForTickets ? Strings.Settings.frmActiveGroupList.ActiveYes.Replace("'", "") : Strings.Settings.frmActiveGroupList.ActiveNo; } }
			/// <summary>
			/// A bool concatenates as "True" or "False", giving for example "False,7", which
			/// bool.TryParse in Page_Load reads back.
			/// </summary>
			public string ActiveToggleInfoTicket { get { return Relation.IsActiveForTickets + "," + GroupID; } }
			public string ActiveToggleInfoChat { get { return Relation.IsActiveForChats + "," + GroupID; } }
			/// <summary>
			/// Decides whether the row is also added to the chat grid.
			/// </summary>
			public bool ShowForChat { get { return (Dept.ChatEnabled && Relation.ChatWeight > 0); } }

			/// <summary>
			/// Sorts by department display name, then by group name. A key is skipped when either
			/// side's entity is null, so two such rows compare equal.
			/// </summary>
			public int CompareTo(gridData other)
			{
				var val = 0;
				if (val == 0 && Dept != null && other.Dept != null)
					val = Dept.DisplayName.CompareTo(other.Dept.DisplayName);
				if (val == 0 && Group != null && other.Group != null)
					val = Group.GroupName.CompareTo(other.Group.GroupName);

				return val;
			}
		}

		/// <summary>
		/// Column 0 fills {0} with the row's toggle info, and double-clicking a row uses the same
		/// link. The checkbox column keyed on GroupID supplies CheckedRowIntegers to the button
		/// handlers. Each grid posts back to its own update panel, which is how Page_Load tells
		/// them apart.
		/// </summary>
		private void SetupGrid()
		{
			HyperGrid1.Columns = new List<HGDataColumn>
			{
				new HGUrlColumn("ActiveToggleInfoTicket", "javascript:__doPostBack('" + UP1.UniqueID + "', 'ToggleActive={0}');"),
				new HGCheckBoxColumn("GroupID"),
				new HGImageColumn("StatusImageTicket", UserHelper.SelectedSkinVPath + "Images/16x16/{0}") { CssClass = "leftimage" },
				new HGDataColumn("DepartmentName", GlobalStrings.Department),
				new HGDataColumn("GroupName", GlobalStrings.Group),
				new HGDataColumn("GroupStatusTicket", Strings.Settings.frmActiveGroupList.StatusTicket) { HorizontalAlign = HorizontalAlign.Center }
			};
			HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid1.Columns[0];

			HyperGrid2.Columns = new List<HGDataColumn>
			{
				new HGUrlColumn("ActiveToggleInfoChat", "javascript:__doPostBack('" + UpdatePanel1.UniqueID + "', 'ToggleActive={0}');"),
				new HGCheckBoxColumn("GroupID"),
				new HGImageColumn("StatusImageChat", UserHelper.SelectedSkinVPath + "Images/16x16/{0}") { CssClass = "leftimage" },
				new HGDataColumn("DepartmentName", GlobalStrings.Department),
				new HGDataColumn("GroupName", GlobalStrings.Group),
				new HGDataColumn("GroupStatusChat", Strings.Settings.frmActiveGroupList.StatusChat) { HorizontalAlign = HorizontalAlign.Center }
			};
			HyperGrid2.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid2.Columns[0];
		}

		/// <summary>
		/// Turns on ticket receiving for each checked group, then pulls that group's queued tickets
		/// for the agent.
		/// </summary>
		protected void Start_Click(object sender, EventArgs e)
		{
			foreach (var id in HyperGrid1.CheckedRowIntegers)
			{
				var group = GroupCache.Get(id);
				UserHandling.SetReceivingTickets(group.DepartmentID, group.GroupID, UserID, true);
				//Grab pending tickets if group is now set to active and agent set to active in the group
				UserHandling.GetTicketsFromQueue(UserID, group.GroupID);
			}
			GenerateGrid();
		}

		/// <summary>
		/// Turns off ticket receiving for each checked group. Nothing is pulled from the queue.
		/// </summary>
		protected void Stop_Click(object sender, EventArgs e)
		{
			foreach (var id in HyperGrid1.CheckedRowIntegers)
			{
				var group = GroupCache.Get(id);
				UserHandling.SetReceivingTickets(group.DepartmentID, group.GroupID, UserID, false);
			}
			GenerateGrid();
		}

		/// <summary>
		/// The chat status cache is reset once, after all checked groups are switched on and their
		/// queued chats fetched.
		/// </summary>
		protected void StartChat_Click(object sender, EventArgs e)
		{
			foreach (var id in HyperGrid2.CheckedRowIntegers)
			{
				var group = GroupCache.Get(id);
				UserHandling.SetReceivingChats(group.DepartmentID, group.GroupID, UserID, true);
				//Grab pending chats if group is now set to active and agent set to active in the group
				UserHandling.GetChatsFromQueue(UserID, group.GroupID);
			}
			HelperClasses.HTTPHandlers.ChatScriptingHandler.ResetChatStatusCache();

			GenerateGrid();
		}

		/// <summary>
		/// After stopping the checked groups, AFK is cleared if no membership is left active for
		/// chats, the same rule as the single-row toggle.
		/// </summary>
		protected void StopChat_Click(object sender, EventArgs e)
		{
			foreach (var id in HyperGrid2.CheckedRowIntegers)
			{
				var group = GroupCache.Get(id);
				UserHandling.SetReceivingChats(group.DepartmentID, group.GroupID, UserID, false);
			}
			HelperClasses.HTTPHandlers.ChatScriptingHandler.ResetChatStatusCache();

			GenerateGrid();

			//Any active?
			var anyActive = false;
			foreach (var uig in UserInGroupCache.GetByUserID(UserID))
			{
				if (uig.IsActiveForChats) anyActive = true;
			}

			//Turn off AFK?
			if (!anyActive)
			{
				UserSettingEntity.SetSetting(UserID, UserSettingEntity.Keys.AFK, false);
				AFKStatusCache.InvalidateAFKStatuses();
			}
		}

		/// <summary>
		/// Flips the global AFK setting, then mirrors it onto every membership loaded through
		/// UserInGroupEntity. Each membership is saved with an AFK start time, or with the time
		/// cleared and queued chats fetched when resuming. The status of each membership is also
		/// recorded with UserTimingEntity.
		/// </summary>
		protected void PauseChat_Click(object sender, EventArgs e)
		{
			var currentlyAfk = UserSettingsCache.GetBoolSetting(UserID, UserSettingEntity.Keys.AFK, false);
			var setAfk = !currentlyAfk;

			//Set global AFK
			UserSettingEntity.SetSetting(UserID, UserSettingEntity.Keys.AFK, setAfk);
			AFKStatusCache.InvalidateAFKStatuses();

			//Set group specific AFK
			foreach (var uig in UserInGroupEntity.GetByUserID(UserID))
			{
				if (setAfk)
				{
					uig.IsAfk = true;
					uig.DateAfkStartedUTC = DateTime.UtcNow;
					uig.Save();
				}
				else
				{
					uig.IsAfk = false;
					uig.DateAfkStartedUTC = null;
					uig.Save();

					//Get more chats?
					UserHandling.GetChatsFromQueue(UserID, uig.GroupID);
				}

				UserTimingEntity.SetCurrentStatus(uig.UserID, uig.DepartmentID, uig.GroupID, uig.IsActiveForTickets, uig.IsActiveForChats, setAfk);
			}

			//Purge cache
			UserInGroupCache.Clear();

			HelperClasses.HTTPHandlers.ChatScriptingHandler.ResetChatStatusCache();
			GenerateGrid();
		}

		/// <summary>
		/// Chat is set only by mode=chat; Ticket is the default.
		/// </summary>
		private enum Modes
		{
			Chat,
			Ticket
		}
	}
}
