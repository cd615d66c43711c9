/*
 * Edits one agent's membership settings for a group inside a popup, working on the in-memory group
 * settings that frmGroup keeps for each session instance, and writes no database record itself.
 * The instance is found through a guid from view state or the query string, and the member through
 * a "user" index, where a negative index means a new agent is being added. On first load the lists
 * are filled and, in edit mode, the controls are set from the member. On save the controls are
 * written back to the member's container, which is marked dirty, and a client script closes the
 * popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using EvbeDex.Web;
using BridaNix.Data;
using System.Web.UI.WebControls;
using BridaNix.Data.Strings.Settings;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.HelperClasses.Controls;
using BridaNix.HelperClasses.Extensions;

namespace BridaNix.MRS.Settings
{
	/// <summary>
	/// The popup window for managing users in a group
	/// </summary>
	public partial class frmUserInGroup : CustomPage
	{
		#region Properties



		/// <summary>
		/// Set once the container lookup has run, so a null result (add mode) is cached too and not
		/// looked up again.
		/// </summary>
		private bool _ugContainerRetrieved = false;
		private frmGroup.UsersInGroupContainer _ugContainer;
		private bool IsEditMode { get { return UGContainer != null; } }
		private frmGroup.UsersInGroupContainer UGContainer
		{
			get
			{
				if (!_ugContainerRetrieved)
				{
					// A negative index means there is no existing member, which leaves the
					// container null and IsEditMode false.
					if (UserInGroupIndex >= 0)
						_ugContainer = Instance.GetUsersInGroupContainer(UserInGroupIndex);
					_ugContainerRetrieved = true;
				}
				return _ugContainer;
			}
		}

		/// <summary>
		/// -2 marks the query string as not yet read, and -1 is the add-mode value.
		/// </summary>
		private int _userInGroupIndex = -2;

		private int UserInGroupIndex
		{
			get
			{
				if (_userInGroupIndex == -2)
				{
					// A missing "user" key and text that is not an integer both give -1, so
					// ?user=3 gives 3 and ?user=x gives -1.
					string userQS = Request.QueryString["user"] ?? "-1";

					if (!int.TryParse(userQS, out _userInGroupIndex))
						_userInGroupIndex = -1;
				}
				return _userInGroupIndex;
			}
		}

		public Guid InstanceID
		{
			get
			{
				// Falls back to a fresh guid when neither view state nor the query string holds
				// one.
				Guid sessionGuid = Guid.NewGuid();

				string sessionStr = ViewState["sguid"] as string;
				if ((sessionStr ?? "").Length > 0)
					sessionGuid = new Guid(sessionStr);
				else if (Request.QueryGuid("sguid") != null)
					sessionGuid = Request.QueryGuid("sguid") ?? Guid.Empty;

				// Writing the guid back keeps later reads and postbacks on the same instance;
				// without it, a page opened with no sguid would get a new guid on every read.
				ViewState["sguid"] = sessionGuid.ToString();

				return sessionGuid;
			}
		}

		private frmGroup.SessionGroupSettings _instance;
		private frmGroup.SessionGroupSettings Instance
		{
			get { return _instance ?? (_instance = frmGroup.SessionGroupSettings.GetInstance(InstanceID)); }
		}

		/// <summary>
		/// A flag to indicate that the user already finished saving data (deal with cases where close is clicked 2x due to postbacks)
		/// </summary>
		public bool SaveStarted
		{
			// Kept in session under a key built from the instance guid, so the flag survives
			// postbacks and is separate for each group editing session; an absent entry reads as
			// false.
			get { return (Session["InstanceID_" + InstanceID] == null) ? false : (bool)Session["InstanceID_" + InstanceID]; }
			set { Session["InstanceID_" + InstanceID] = value; }
		}

		#endregion

		#region Overrides

		protected override void OnInit(EventArgs e)
		{
			btnSave.Click += btnSave_Click;
			Load += Page_Load;

			// Values -1, 0 and 1 are what LoadAgent selects and Save reads back: -1 leaves the
			// agent out of ticket distribution, and 0 and 1 become the round robin order.
			ddlTicketRoundRobin.Items.Clear();
			ddlTicketRoundRobin.Items.Add(string.Format("{0} ({1})", GlobalStrings.NotIncluded, global::BridaNix.Data.Strings.Settings.frmUserInGroup.PullFromQueue), -1);
			ddlTicketRoundRobin.Items.Add(GlobalStrings.PrimaryGroup, 0);
			ddlTicketRoundRobin.Items.Add(GlobalStrings.SecondaryGroup, 1);

			base.OnInit(e);
		}

		/// <summary>
		/// Initializes the page
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			Title = GlobalStrings.AgentGroupRelationship;

			if (!IsPostBack)
			{
				// Reset on each fresh open so that a save from an earlier open of the same
				// instance does not block this one.
				SaveStarted = false;
				FillLists();
				LoadAgent();
			}

		}

		#endregion

		#region Methods

		/// <summary>
		/// Populates all lists in the page
		/// </summary>
		private void FillLists()
		{
			// Agents already in the group are left out so none is added twice, the member being
			// edited is added back in edit mode, and the queue user is never offered.
			List<int> existingUsers = Instance.UsersInGroup.Select((g) => g.user.UserID).ToList();

			ddlAgent.Items.Clear();
			ddlAgent.Items.Add(GlobalStrings.ChooseOne, "");

			foreach (UserEntity u in UserEntity.Cache.GetByRoleID((short)Role.Agent))
			{
				if (IsEditMode && UGContainer.user.UserID == u.UserID)
					ddlAgent.Items.Add(u.FullName, u.UserID);

				if (!existingUsers.Contains(u.UserID) && u.UserID != UserEntity.User_Queue)
					ddlAgent.Items.Add(u.FullName, u.UserID);
			}
			ddlAgent.SelectedIndex = 0;
		}

		/// <summary>
		/// Loads the agent in edit mode
		/// </summary>
		private void LoadAgent()
		{
			if (IsEditMode)
			{
				int user = UGContainer.user.UserID;
				// The agent cannot be changed while editing because the container belongs to that
				// agent.
				ddlAgent.ReadOnly = IsEditMode;
				ddlAgent.SelectedValue = user.ToString();
				try
				{
					UsersInGroupEntity u = UGContainer.user;
					if (u != null)
					{
						// A ticket weight of 0 shows as not included (-1); otherwise the stored
						// order (0 or 1) is selected.
						ddlTicketRoundRobin.SelectedValue = (u.TicketWeight == 0 ? -1 : u.RoundRobinOrder).ToString();
						chkChatEnabled.Checked = u.ChatWeight > 0;
						chkEnableAutoActive.Checked = u.IsAutoActiveOnLogin;
						txtIdleLogoffMinutes.Text = (u.IdleLogoffMinutes == 0) ? "0" : u.IdleLogoffMinutes.ToString();
						txtIdleLogoffMinutes.Checked = u.IdleLogoffMinutes > 0;
						chkIdleHandoff.Checked = u.IdleShouldHandoff;
						chkIdleAlertAdmin.Checked = u.IdleShouldAlertAdmin;
						// A limit of 0 is shown as an unchecked box prefilled with 5, so checking
						// it starts from that number.
						if (u.MaxNewTickets == 0)
						{
							txtMaxTickets.Text = string.Format("{0:N0}", 5);
							txtMaxTickets.Checked = false;
						}
						else
						{
							txtMaxTickets.Text = string.Format("{0:N0}", u.MaxNewTickets);
							txtMaxTickets.Checked = true;
						}
					}
				}
				catch { }
			}
		}
		#endregion

		#region Event Handlers

		protected void btnSave_Click(object sender, EventArgs e)
		{
			// A repeated click after a successful save only closes the popup again and does not
			// re-add the member.
			if (SaveStarted)
			{
				RedirectToGroupPage();
				return;
			}

			// When validation fails the popup stays open and nothing is changed.
			if (!ValidateSettings()) return;
			Save();

			SaveStarted = true;
			RedirectToGroupPage();
		}

		private void RedirectToGroupPage()
		{
			ScriptManager.RegisterStartupScript(this, GetType(),
				"CloseWindow", "ClosePopup();", true);
		}

		private void Save()
		{
			UsersInGroupEntity ug;
			if (IsEditMode)
			{
				ug = UGContainer.user;
				// Edits apply in place to the container's entity, and the dirty flag marks this
				// member as changed.
				UGContainer.isDirty = true;
			}
			else
			{
				int user = Convert.ToInt32(ddlAgent.SelectedValue);
				ug = new UsersInGroupEntity { DepartmentID = Instance.group.DepartmentID, GroupID = Instance.group.GroupID, UserID = user };
				var container = new frmGroup.UsersInGroupContainer
				{
					user = ug,
					isDirty = true,
					isInDatabase = false
				};

				// The new member is added to the shared instance flagged as dirty and not yet in
				// the database.
				Instance.AddUsersInGroupContainer(container);

			}

			// Choosing Secondary gives TicketWeight 10 and RoundRobinOrder 1, and choosing not
			// included gives 0 and 0.
			ug.TicketWeight = ddlTicketRoundRobin.SelectedValueInt == -1 ? 0 : 10;
			ug.RoundRobinOrder = ddlTicketRoundRobin.SelectedValueInt == -1 ? 0 : ddlTicketRoundRobin.SelectedValueInt.GetValueOrDefault();
			ug.ChatWeight = chkChatEnabled.Checked ? 10 : 0;

			int idleminutes;
			// Unparsable text leaves idleminutes at 0, and an unchecked box stores 0 whatever the
			// text says.
			int.TryParse(txtIdleLogoffMinutes.Text, out idleminutes);
			ug.IdleLogoffMinutes = txtIdleLogoffMinutes.Checked ? idleminutes : 0;
			ug.IdleShouldAlertAdmin = chkIdleAlertAdmin.Checked;
			ug.IdleShouldHandoff = chkIdleHandoff.Checked;
			// The chat idle settings are not on the form and are reset to these fixed values on
			// every save.
			ug.ChatIdleLogoffMinutes = 60;
			ug.ChatIdleShouldAlertAdmin = false;
			ug.ChatIdleShouldHandoff = true;

			ug.IsAutoActiveOnLogin = chkEnableAutoActive.Checked;
			// An unchecked box stores 0, which LoadAgent shows again as an unchecked box prefilled
			// with 5.
			ug.MaxNewTickets = txtMaxTickets.Checked ? int.Parse(txtMaxTickets.Text.Trim()) : 0;
		}

		#endregion
	}
}
