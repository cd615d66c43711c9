/*
 * Lets an administrator add an agent to a group, or edit one agent's membership settings in it,
 * working on group settings held in a session object that a GUID selects. `InstanceID`,
 * `Instance`, `UserInGroupIndex` and `UGContainer` are lazy properties, each read from `ViewState`
 * or the query string once and then cached for the request. On the first request the page fills
 * the weight and agent lists and, in edit mode, copies the membership values into the controls.
 * Save writes the control values into the session's membership entity and flags it dirty. Both
 * buttons then redirect to the group page with the same session GUID.
 */
#region

using EvbeDex.Web;
using System;
using System.Web.UI.WebControls;
using BridaNix.Data;
using System.Linq;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;
using Strings = BridaNix.Data.Strings.Settings.Organization.frmUserInGroup;

#endregion

namespace BridaNix.MRS.Settings.Organization
{
    public partial class frmUserInGroup : CustomPage
    {
        /// <summary>
        /// Records that the lookup ran, so a null container in add mode is not looked up again on
        /// each read.
        /// </summary>
        bool _ugContainerRetrieved;
        frmGroup.UsersInGroupContainer _ugContainer;
        /// <summary>
        /// Holds -2 until the query string has been read; -1 then means a new membership, and 0 or
        /// more is a position in the group's user list.
        /// </summary>
        private int _userInGroupIndex = -2;
        frmGroup.SessionGroupSettings _instance;

        #region Page Event Handlers
        /// <summary>
        /// The handlers are attached before `base.OnInit`, so they are in place for this request's
        /// events.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            btnCancel.Click += btnCancel_Click;
            btnSave.Click += btnSave_Click;
            Load += Page_Load;

            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // On a postback the controls already hold the posted values, and filling them again
            // would overwrite the user's choices.
            if (!IsPostBack)
            {
                FillLists();
                LoadAgent();
            }
        }
        #endregion

        #region Page Events
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            RedirectToGroupPage();
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {

            // If `ValidateSettings` returns false, the page stays open and nothing is stored or
            // redirected.
            if (!ValidateSettings())
                return;

            Save();
            RedirectToGroupPage();
        }
        #endregion

        #region Support Methods & Properties
        private bool IsEditMode
        {
            // Edit mode holds only when the index is 0 or more and the session returned a
            // container for it.
            get { return UGContainer != null; }
        }

        private frmGroup.UsersInGroupContainer UGContainer
        {
            get
            {
                if (!_ugContainerRetrieved)
                {
                    // A negative index leaves the container null, which puts the page in add mode.
                    if (UserInGroupIndex >= 0)
                    {
                        _ugContainer = Instance.GetUsersInGroupContainer(UserInGroupIndex);
                    }
                    _ugContainerRetrieved = true;
                }
                return _ugContainer;
            }
        }

        private int UserInGroupIndex
        {
            get
            {
                if (_userInGroupIndex == -2)
                {
                    // A `user` parameter wins. A missing or non-numeric `user` gives -1. Without
                    // `user`, a nonzero `userid` is searched for in the group, so userid=42 at
                    // position 3 gives 3, and an absent id gives -1.
                    string sid = Request.QueryString["user"] ?? "-1";
                    // The users-in-groups list names the user by userid: its place in the group.
                    if (Request.QueryString["user"] == null && GetQueryInt("userid") != 0)
                        _userInGroupIndex = Array.FindIndex(Instance.UsersInGroup, c => c.user.UserID == GetQueryInt("userid"));
                    else if (!Int32.TryParse(sid, out _userInGroupIndex))
                    {
                        _userInGroupIndex = -1;
                    }
                }
                return _userInGroupIndex;
            }
        }


        /// <summary>
        /// Gets the instanceID of the current session
        /// </summary>
        public Guid InstanceID
        {
            get
            {
                // When neither `ViewState` nor the query string has a GUID, a new one is used,
                // which selects a fresh session. Writing it back to `ViewState` keeps postbacks on
                // the same session object.
                Guid sGUID = Guid.NewGuid();
                string sSGUID = ViewState["sguid"] as string ?? "";

                if (sSGUID.Length > 0)
                    sGUID = new Guid(sSGUID);
                else
                {
                    if (Request.QueryGuid("sguid").HasValue)
                        sGUID = Request.QueryGuid("sguid") ?? new Guid();
                }

                ViewState["sguid"] = sGUID.ToString();
                return sGUID;
            }
        }

        private frmGroup.SessionGroupSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The instance is fetched once per request and reused by every later read.
                    _instance = frmGroup.SessionGroupSettings.GetInstance(InstanceID);
                    // Opened from the users-in-groups list (groupid and userid, no sguid): the
                    // group is read into this form's session, as its group page does.
                    if (_instance.group == null && GetQueryInt("groupid") != 0)
                        _instance.LoadFromDatabase(GetQueryInt("groupid"));
                }
                return _instance;
            }
        }


        private void FillLists()
        {
            ddlWeight.Items.Clear();
            ddlWeight.Items.Add("0 " + Strings.WeightText_0, 0);
            ddlWeight.Items.Add("1 " + Strings.WeightText_1, 1);
            ddlWeight.Items.Add("2", 2);
            ddlWeight.Items.Add("3", 3);
            ddlWeight.Items.Add("4", 4);
            ddlWeight.Items.Add("5 " + Strings.WeightText_5, 5);
            ddlWeight.Items.Add("6", 6);
            ddlWeight.Items.Add("7", 7);
            ddlWeight.Items.Add("8", 8);
            ddlWeight.Items.Add("9", 9);
            ddlWeight.Items.Add("10 " + Strings.WeightText_10, 10);

            // Agents already in the group are left out of the list, so an agent cannot be added
            // twice.
            var currentUsers = Instance.UsersInGroup.Select(g => g.user.UserID).ToList();

            ddlAgent.Items.Clear();
            ddlAgent.Items.Add(GlobalStrings.ChooseOne, "");
            foreach (var u in UserCache.GetByRoleID(RoleEntity.Role_Agent))
            {
                // In edit mode the edited agent is itself in `currentUsers`. It is added here and
                // then skipped below, so it appears exactly once.
                if (IsEditMode && UGContainer.user.UserID == u.UserID)
                {
                    ddlAgent.Items.Add(u.NameForReports, u.UserID);
                }
                if (currentUsers.Contains(u.UserID) || u.UserID == UserEntity.User_Queue) continue;

                ddlAgent.Items.Add(u.NameForReports, u.UserID);
            }
            // The placeholder entry is selected first. `LoadAgent` changes the selection in edit
            // mode.
            ddlAgent.SelectedIndex = 0;
        }

        private void LoadAgent()
        {
            if (IsEditMode)
            {
                var userid = UGContainer.user.UserID;
                // The agent is fixed in edit mode; only the settings can change.
                ddlAgent.ReadOnly = IsEditMode;
                ddlAgent.SelectedValue = userid.ToString();
                // Any error while copying values is swallowed, and the controls keep what they
                // had.
                try
                {
                    var uig = UGContainer.user;
                    if (uig != null)
                    {
                        SetSelectedWeight(uig.TicketWeight);
                        chkChatEnabled.Checked = uig.ChatWeight != 0;
                        // A value of 0 means idle logoff is off, so the box is unchecked.
                        txtIdleLogoffMinutes.Text = uig.IdleLogoffMinutes == 0 ? "0" : uig.IdleLogoffMinutes.ToString();
                        txtIdleLogoffMinutes.Checked = uig.IdleLogoffMinutes > 0;
                        chkIdleHandoff.Checked = uig.IdleShouldHandoff;
                        chkIdleAlertAdmin.Checked = uig.IdleShouldAlertAdmin;

                        // A value of 0 means no limit. The box is left unchecked, with 5 shown as
                        // the value it would use if checked.
                        if (uig.MaxNewTickets == 0)
                        {
                            txtMaxTickets.Text = string.Format("{0:N0}", 5);
                            txtMaxTickets.Checked = false;
                        }
                        else
                        {
                            txtMaxTickets.Text = string.Format("{0:N0}", uig.MaxNewTickets);
                            txtMaxTickets.Checked = true;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        private void SetSelectedWeight(int val)
        {
            // Clamps to the 0–10 range of the list, so 15 selects 10 and -3 selects 0.
            if (val < 0) val = 0;
            if (val > 10) val = 10;
            ddlWeight.SelectedValue = val.ToString();
        }

        /// <summary>
        /// In edit mode the entity already in the session is changed in place. In add mode a new
        /// entity takes the session group's department and group IDs and is appended in a container
        /// marked dirty and not in the database. Both paths then set the same fields from the
        /// controls.
        /// </summary>
        private void Save()
        {
            UserInGroupEntity uig;

            if (IsEditMode)
            {
                uig = UGContainer.user;
                UGContainer.isDirty = true;
            }
            else
            {
                var userid = Convert.ToInt32(ddlAgent.SelectedValue);
                uig = new UserInGroupEntity
                {
                    DepartmentID = Instance.group.DepartmentID,
                    GroupID = Instance.group.GroupID,
                    UserID = userid
                };

                var container = new frmGroup.UsersInGroupContainer
                {
                    user = uig,
                    isDirty = true,
                    isInDatabase = false
                };
                Instance.AddUsersInGroupContainer(container);
            }
            uig.TicketWeight = int.Parse(ddlWeight.SelectedValue);
            // Chat is stored as a weight, 10 when enabled and 0 when disabled.
            uig.ChatWeight = chkChatEnabled.Checked ? 10 : 0;
            // An unchecked box stores 0, the value `LoadAgent` reads as off.
            uig.IdleLogoffMinutes = txtIdleLogoffMinutes.Checked ? int.Parse(txtIdleLogoffMinutes.Text) : 0;
            uig.IdleShouldAlertAdmin = chkIdleAlertAdmin.Checked;
            uig.IdleShouldHandoff = chkIdleHandoff.Checked;
            uig.ChatIdleLogoffMinutes = 60; //Default for now
            uig.ChatIdleShouldAlertAdmin = false;
            uig.ChatIdleShouldHandoff = true;
            // An unchecked box stores 0, which `LoadAgent` reads as no limit.
            uig.MaxNewTickets = txtMaxTickets.Checked ? int.Parse(txtMaxTickets.Text) : 0;
        }

        private void RedirectToGroupPage()
        {
            // Passing the session GUID lets the group page reopen the same session on its users
            // tab, including any change made by Save.
            Response.Redirect(String.Format("frmGroup.aspx?tab=users&sguid={0}", Instance.guid));
        }

        #endregion

    }
}
