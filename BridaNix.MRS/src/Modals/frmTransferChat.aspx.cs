using System;
using System.Collections.Generic;
using System.Linq;
using EvbeDex.HyperControls;
using World = BridaNix.Data.World;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.Common;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Modals
{
    /// <summary>
    /// Transfers one or more chats to another group or agent.
    /// </summary>
    public partial class frmTransferChat : CustomPage
    {
        /// <summary>
        /// Filled once on first read of ChatIDs and reused for the rest of the request.
        /// </summary>
        private List<int> _chatIDs;

        /// <summary>
        /// Determines whether the chat is an open, or an active chat.
        /// </summary>
        private bool IsActiveChat
        {
            get
            {
                // Defaults to true when "active" is absent. bool.TryParse sets the value to false
                // for any text other than "true" or "false", in any case.
                bool isActive = true;

                string rawActive = Request.QueryString["active"];
                if (rawActive != null)
                {
                    bool.TryParse(rawActive, out isActive);
                }

                return isActive;
            }
        }

        /// <summary>
        /// Determines whether the request is to transfer a single, or many chats.
        /// </summary>
        private bool IsBulkTransfer
        {
            get
            {
                // Only a "bulk" value that parses as true turns on bulk mode.
                var isBulk = false;

                string rawBulk = Request.QueryString["bulk"];
                if (rawBulk != null)
                {
                    bool.TryParse(rawBulk, out isBulk);
                }

                return isBulk;
            }
        }

        /// <summary>
        /// Gets the list of chat IDs from either the session, or return the single chat ID that was requested.
        /// </summary>
        private List<int> ChatIDs
        {
            get
            {
                if (_chatIDs == null)
                {
                    _chatIDs = new List<int>();

                    if (IsBulkTransfer)
                    {
                        // This import *must* be in the session, otherwise it is an error
                        // ReSharper disable PossibleNullReferenceException
                        var chatIDs = (int[])Session["--BulkChats--"];
                        // ReSharper restore PossibleNullReferenceException

                        _chatIDs.AddRange(chatIDs.Select(id => id));
                    }
                    else
                    {
                        // A missing or non-numeric "chatid" yields a single chat ID of 0.
                        int chatID = 0;
                        string rawChatID = Request.QueryString["chatid"];
                        int.TryParse(rawChatID, out chatID);
                        _chatIDs.Add(chatID);
                    }
                }

                return _chatIDs;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // The selector calls these handlers to list agents and to decide who counts as active,
            // so they are attached on every request, postbacks included.
            agentSelector.OnGetAgentsForGroup += agentSelector_OnGetAgentsForGroup;
            agentSelector.OnActivityCheck += agentSelector_OnActivityCheck;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = Data.GlobalStrings.Transfer;
            // Active chats limit the selector to agents currently active for chat.
            agentSelector.ShowOnlyActive = IsActiveChat;

            // Make sure the user has chat transfer permissions
            if (!UserHelper.ManagementUser.CanTransfer())
            {
                // This only queues a client-side close and the rest of the page still runs, so
                // SaveButton_Click repeats the permission check.
                ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", "ClosePopup();", true);
            }

            // Render the blank page to prep the parent page for this dialog
            PopupStyle = BridaNix.MRS.HelperClasses.CustomPage.PopupType.Dialog;

            AddNoCacheHeadItems();

            // If this is the first load of the page, pre-select the agent selector to mimic the chat's current settings
            if (!IsPostBack && ChatIDs.Count == 1)
            {
                // Prefill runs only for a single chat on first load, so a postback keeps the
                // user's own choices.
                Data.ChatEntity chat = Data.ChatEntity.Get(ChatIDs[0]);
                if (chat != null)
                {
                    // Find the current branch for this dept
                    int? brandID = null;
                    Data.DepartmentEntity dept = Data.DepartmentEntity.Cache.Get(chat.DepartmentID);
                    if (dept != null)
                    {
                        // ReSharper disable once PossibleNullReferenceException
                        brandID = dept.BrandID;
                    }

                    // brandID stays null when the department is not in the cache.
                    agentSelector.SelectedBrandID = brandID;
                    agentSelector.SelectedDepartmentID = chat.DepartmentID;
                    agentSelector.SelectedGroupID = chat.GroupID;
                    agentSelector.SelectedAgentID = chat.UserID;
                }
            }
        }

        protected bool agentSelector_OnActivityCheck(Data.UserEntity agent, Data.UsersInGroupEntity uig)
        {
            // Agent is currently active for chats in the selected group
            return uig.IsActiveForChats;
        }

        protected List<Data.UserEntity> agentSelector_OnGetAgentsForGroup(int groupID)
        {
            return Data.UserEntity.GetActiveForChatByGroupID(groupID, false);
        }

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            // Transfers are only performed for users with chat transfer permissions
            if (!UserHelper.ManagementUser.CanTransfer())
            {
                return;
            }

            // No agent selected becomes 0, which transfers to the group without a specific agent.
            var aid = agentSelector.SelectedAgentID ?? 0;
            var gid = agentSelector.SelectedGroupID;
            if (gid == null)
            {
                // Validation
                ResultFailure = Data.Strings.Modals.frmTransferChat.ErrorSelectGroup;
                return;
            }

            bool failed = false;
            using (new Data.DataLayerImpersonate())
            {
                // The department always comes from the chosen group, so every chat goes to the
                // same department and group.
                var gr = Data.GroupEntity.Cache.Get(gid.Value);
                // Each transfer is independent, so a failed chat does not stop the ones after it,
                // but it keeps the dialog open with the failure shown.
                foreach (int chatID in ChatIDs)
                {
                    if (!DoSingleChatTransfer(aid, gid.Value, gr.DepartmentID, chatID))
                        failed = true;
                }
            }
            if (failed)
            {
                ResultFailure = Data.GlobalStrings.Failed;
                return;
            }

            // With popup=true the parent window is closed too. Both closes run 50 ms later.
            string closeScript = Request.QueryString["popup"] == "true" ? "parent.window.close();" : string.Empty;
            InjectScript.Text = "<script> setTimeout('ClosePopup(); " + closeScript + "',50);</script>";
        }

        /// <summary>
        /// Returns false when the transfer throws; the chat transfer function reports no other error.
        /// </summary>
        private bool DoSingleChatTransfer(int targetUserID, int targetGroupID, int targetDepartmentID, int chatID)
        {
            try
            {
                ChatHelper.TransferChat(chatID, UserHelper.ManagementUser.UserID, targetDepartmentID, targetGroupID, targetUserID, txtTransferNote.Text.Trim(), Data.HelperClasses.InterfaceUsedTypes.Web);
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
