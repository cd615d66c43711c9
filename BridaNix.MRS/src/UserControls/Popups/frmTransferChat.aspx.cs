/*
 * Transfers one chat, or a list of chats, to a chosen group and, optionally, a chosen agent, with
 * a note. On first load it fills the group list and then calls the group-change handler directly
 * to fill the agent list. Later group changes post back to the same handler, which is wired in
 * OnInit. The chats come from the chatnum request value or, in bulk mode, from a session string
 * array. Save transfers each chat inside one DataLayerImpersonate scope and writes the close
 * script only when every transfer returns true.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Translation;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.Popups
{
    public class frmTransferChat : CustomPage
    {
        protected System.Web.UI.WebControls.Label InjectScript;
        protected EvbeDex.Web.Controls.ButtonBarIcon CancelButton;
        protected EvbeDex.Web.Controls.ButtonBarIcon SaveButton;
        protected System.Web.UI.UpdatePanel UpdatePanelTarget;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected EvbeDex.HyperControls.DropDownSetting ddlTransferToGroup;
        protected EvbeDex.HyperControls.DropDownSetting ddlTransferToAgent;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer3;
        protected EvbeDex.HyperControls.MultiLineTextSetting txtTransferNote;

        /// <summary>
        /// Filled on the first read of ChatNumbers, so the session or request is read once per page
        /// instance.
        /// </summary>
        private List<string> _chatNumbers;

        /// <summary>
        /// Defaults to true when active is absent. A value that bool.TryParse rejects sets retVal
        /// to false, so active=yes counts as not active.
        /// </summary>
        private bool IsActiveChat
        {
            get
            {
                bool retVal = true;
                string val = Request.QueryString["active"];
                if (val != null)
                    bool.TryParse(val, out retVal);
                return retVal;
            }
        }
        /// <summary>
        /// Defaults to false. Only a value bool.TryParse accepts as true, such as "true" or "True",
        /// turns bulk mode on.
        /// </summary>
        private bool IsBulkTransfer
        {
            get
            {
                bool retVal = false;
                string val = Request.QueryString["bulk"];
                if (val != null) bool.TryParse(val, out retVal);
                return retVal;
            }
        }
        /// <summary>
        /// In bulk mode this holds the session array's items in order, or stays empty when the
        /// session key holds no string array. Otherwise it holds exactly one entry,
        /// Request["chatnum"], which is null when absent.
        /// </summary>
        private List<string> ChatNumbers
        {
            get
            {
                if (_chatNumbers == null)
                {
                    _chatNumbers = new List<string>();
                    if (IsBulkTransfer)
                    {
                        string[] bulkChats = Session["--BulkChats--"] as string[];
                        if (bulkChats != null)
                        {
                            foreach (string number in bulkChats)
                            {
                                _chatNumbers.Add(number);
                            }
                        }
                    }
                    else
                    {
                        _chatNumbers.Add(Request["chatnum"]);
                    }
                }
                return _chatNumbers;
            }
        }

        protected override void OnInit(System.EventArgs e)
        {
            // Wired on every request so a change of group posts back and rebuilds the agent list.
            ddlTransferToGroup.AutoPostBack = true;
            ddlTransferToGroup.SelectedIndexChanged += new System.EventHandler(this.ddlTransferToGroup_SelectedIndexChanged);
            base.OnInit(e);
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            PopupStyle = PopupType.TouchScreen;

            AddNoCacheHeadItems();

            // Lists are built only on first load, so a postback does not reset the user's choices.
            if (!IsPostBack)
            {
                LoadGroups();
                
                // Called with null arguments to fill the agent list for the group LoadGroups
                // preselected; the handler does not read sender or e.
                ddlTransferToGroup_SelectedIndexChanged(null, null);

                ddlTransferToGroup.Focus();
            }
        }

        /// <summary>
        /// Loads the group list
        /// </summary>
        private void LoadGroups()
        {
            int groupID = 0;
            // The first chat's group is preselected, even in bulk mode where other chats may sit
            // in other groups.
            if (ChatNumbers.Count >= 1)
            {
                ChatEntity chat = ChatEntity.GetFromNumber(ChatNumbers[0]);
                groupID = chat.GroupID;
            }

            ddlTransferToGroup.Items.Clear();
            // The empty-valued first item is the prompt; SaveButton_Click reads its value as group
            // 0 and refuses to save.
            ddlTransferToGroup.Items.Add(new ListItem(Strings.UserControls.Popups.frmTransferChat.SelectGroup, ""));

            // Get all departments and groups
            List<DepartmentEntity> departments = DepartmentCache.GetAll();
            // Copied into a new list, so the removals below do not touch what GroupCache returned.
            List<GroupEntity> groups = new List<GroupEntity>(GroupCache.GetAll(false));

            // For an active chat, only groups in chat-enabled departments that have at least one
            // user from GetActiveForChatByGroupID remain. Otherwise, any group with users in
            // UserCache.GetByGroup remains.
            if (IsActiveChat)
            {
                // Used as a set of chat-enabled department IDs; the stored 0 is never read.
                Dictionary<int, int> departmentIDHash = new Dictionary<int, int>();
                // The loop runs backwards so RemoveAt does not shift the items not yet visited.
                for (int i = departments.Count - 1; i >= 0; i--)
                {
                    if (departments[i].ChatEnabled)
                        departmentIDHash[departments[i].DepartmentID] = 0;
                    else
                        departments.RemoveAt(i);
                }

                // get all the chat groups
                for (int i = groups.Count - 1; i >= 0; i--)
                {
                    if (!departmentIDHash.ContainsKey(groups[i].DepartmentID))
                        groups.RemoveAt(i);
                    else
                    {
                        List<UserEntity> groupUsers = UserEntity.GetActiveForChatByGroupID(groups[i].GroupID, false);
                        if(groupUsers.Count == 0)
                        {
                            groups.RemoveAt(i);
                        }
                    }
                }
            }
            else
            {
                for (int i = groups.Count - 1; i >= 0; i--)
                {
                    GroupEntity group = groups[i];
                    List<UserEntity> users = UserCache.GetByGroup(group.GroupID);
                    if (users.Count == 0)
                    {
                        groups.RemoveAt(i);
                    }
                }
            }

            // Items follow department order, each labelled "Department / Group" from the
            // translated names; internal or deleted departments and groups are skipped. For
            // example, department "Sales" with group "Tier 1" gives the text "Sales / Tier 1"
            // before translation, with the group ID as its value.
            foreach (DepartmentEntity department in departments)
            {
                if (!department.IsInternal && !department.IsDeleted)
                {
                    foreach (GroupEntity group in groups)
                    {
                        if ((group.DepartmentID == department.DepartmentID) && !group.IsInternal && !group.IsDeleted)
                        {
                            ListItem item = new ListItem(string.Format("{0} / {1}", TranslationHelper.GetTranslation(department.DisplayName), TranslationHelper.GetTranslation(group.GroupName)), group.GroupID.ToString());
                            // If the chat's group was filtered out above, no group item is marked
                            // selected.
                            if (group.GroupID == groupID)
                            {
                                item.Selected = true;
                            }
                            ddlTransferToGroup.Items.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the group changes, reload the agent list
        /// </summary>
        protected void ddlTransferToGroup_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The current agent is kept before clearing so it is reselected if that agent is also
            // listed for the new group.
            string agentID = ddlTransferToAgent.SelectedValue;
            ddlTransferToAgent.Items.Clear();
            // The empty-valued first item is auto-assign; SaveButton_Click turns its empty value
            // into agent 0.
            ddlTransferToAgent.Items.Add(new ListItem(GlobalStrings.AutoAssign, ""));

            if (!string.IsNullOrEmpty(ddlTransferToGroup.SelectedValue))
            {
                int groupID = int.Parse(ddlTransferToGroup.SelectedValue);

                List<UserEntity> showAgents = new List<UserEntity>();

                // Active chats list the agents from GetActiveForChatByGroupID. Other chats list
                // members of the group who hold the agent role.
                if (IsActiveChat)
                    showAgents.AddRange(UserEntity.GetActiveForChatByGroupID(groupID, false));
                else
                {
                    Dictionary<int, UserEntity> agentHash = UserCache.GetDictionaryByRoleID(RoleEntity.Role_Agent);
                    List<UserInGroupEntity> userIngroups = UserInGroupCache.GetByGroupID(groupID);
                    foreach (UserInGroupEntity userIngroup in userIngroups)
                    {
                        UserEntity user;
                        if (agentHash.TryGetValue(userIngroup.UserID, out user))
                        {
                            // Skips a user already added, so repeated membership rows give one
                            // item.
                            if(!showAgents.Contains(user))
                                showAgents.Add(user);
                        }
                    }
                    
                }

                // The order comes from UserEntity's own comparison.
                showAgents.Sort();

                foreach (UserEntity user in showAgents)
                {
                    // Deleted users and the queue user are never offered as targets.
                    if (user.IsDeleted == false && user.UserID != UserEntity.User_Queue)
                    {
                        string username = user.DisplayName;

                        ListItem item = new ListItem(username, user.UserID.ToString());
                        if (user.UserID.ToString() == agentID)
                        {
                            item.Selected = true;
                        }
                        ddlTransferToAgent.Items.Add(item);
                    }
                }
            }
        }

        protected void SaveButton_Click(object sender, System.EventArgs e)
        {
            int agentID = 0;
            try
            {
                // An empty or non-numeric value makes Convert.ToInt32 throw, and the catch leaves
                // agentID at 0, the same value the auto-assign item yields.
                agentID = System.Convert.ToInt32(ddlTransferToAgent.SelectedValue);
            }
            catch { }

            int groupID;
            // A failed parse leaves groupID at 0, so choosing the prompt item hits the check
            // below.
            int.TryParse(ddlTransferToGroup.SelectedValue, out groupID);

            if (groupID == 0)
            {
                ResultFailure = Strings.UserControls.Popups.frmTransferChat.ErrorSelectGroup;
                return;
            }

            // Each chat in the list is transferred inside one impersonated data-layer scope; a chat
            // that fails does not stop the others, but keeps the pop-up open with the failure shown.
            bool failed = false;
            using (DataLayerImpersonate dl = new DataLayerImpersonate())
            {
                // The group is looked up once, and its department ID is passed with every
                // transfer.
                GroupEntity group = GroupCache.Get(groupID);

                foreach (string number in ChatNumbers)
                {
                    if (!DoSingleChatTransfer(agentID, groupID, group.DepartmentID, number))
                        failed = true;
                }
            }
            // On failure nothing is written to InjectScript, so the pop-up stays open even if some
            // chats did move.
            if (failed)
            {
                ResultFailure = GlobalStrings.Failed;
                return;
            }
            string strScript = "";

            // The chat page that opened this pop-up is a window of its own when popup=true.
            if (Request.QueryString["popup"] == "true")
                strScript = "GetRadWindow().BrowserWindow.close();";

            // The 50 ms delay runs the close after the page has rendered; the chat window is also
            // closed only when opened with popup=true.
            InjectScript.Text = "<script> setTimeout('ClosePopup(); " + strScript + "',50);</script>";
        }
        /// <summary>
        /// Returns ChatHelper.TransferChat's result, with UserHelper.ManagementUser as the acting
        /// user and the trimmed note. Any exception becomes false, so one bad chat number does not
        /// stop the caller's loop.
        /// </summary>
        private bool DoSingleChatTransfer(int targetUserID, int targetGroupID, int targetDepartmentID, string chatNumber)
        {
            try
            {
                return ChatHelper.TransferChat(chatNumber, UserHelper.ManagementUser.UserID,
                            targetDepartmentID, targetGroupID, targetUserID, txtTransferNote.Text.Trim(), InterfaceUsedTypes.AgentWebInterface);
            }
            catch
            {
                return false;
            }
        }
    }
}
