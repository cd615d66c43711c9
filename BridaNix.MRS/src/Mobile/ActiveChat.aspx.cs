/*
 * Mobile page that shows one live chat to an agent. Every load, postbacks included, registers the
 * chat service on the MobileMain master and labels the send button. The first load then sets the
 * title and back URL, builds the take-ownership action, builds the links to the other chat views,
 * records the user and chat number in view state, and starts the client-side update timer. Chat,
 * ChatId, CurrentUser and ChatsService are inherited from MobilePage. Ownership decides whether
 * the reply controls appear. For non-owners in the chat's group, ownership can be taken by a
 * button or immediately through the takeownership query value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.MRS.Services2;
using BridaNix.MRS.Mobile.HelperClasses;
using System.Text;
using EvbeDex.Indexing.Entity;
using BridaNix.Data.Caching;

namespace BridaNix.MRS.Mobile
{
    public class ActiveChat : BridaNix.MRS.Mobile.HelperClasses.MobilePage
    {
        protected BridaNix.MRS.Common.Controls.CommonScripts Scripts1;
        protected System.Web.UI.WebControls.Button btnEndChat;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divChatArea;
        protected System.Web.UI.WebControls.Label lblChatContent;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divReplyBox;
        protected System.Web.UI.WebControls.TextBox txtReply;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ulSend;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnSend;
        protected System.Web.UI.WebControls.Literal ltrlAdditionalActions;
        protected System.Web.UI.WebControls.Literal lblViewsHeader;
        protected System.Web.UI.WebControls.Literal ltrlViews;

        #region public vars
        /// <summary>
        /// LoadChat sets this on the first load. Reading it before that throws, because a null
        /// view-state entry cannot be unboxed to int.
        /// </summary>
        public int OriginalUserID
        {
            get { return (int)ViewState["OriginalUserID"]; }
            set { ViewState["OriginalUserID"] = value; }
        }
        /// <summary>
        /// Returns "0" when there is no current user. Otherwise it returns that user's ID as a
        /// string.
        /// </summary>
        public string AgentID
        {
            get
            {
                if (CurrentUser == null)
                    return "0";

                return CurrentUser.UserID.ToString();
            }
        }
        /// <summary>
        /// Depends on OriginalUserID already being in view state. It reads the language of that
        /// user from the user cache.
        /// </summary>
        public string LanguageUsed
        {
            get { return UserEntity.Cache.Get(OriginalUserID).Language; }
        }

        /// <summary>
        /// Microsoft wins when both translation flags are on. The result is an empty string when
        /// neither flag is on.
        /// </summary>
        public string AutoTranslateSource
        {
            get
            {
                if (GlobalVariables.MicrosoftTranslateChats.Value)
                    return "microsoft";
                else if (GlobalVariables.TranslateGoogleChats.Value)
                    return "google";

                return "";
            }
        }

        public int ChatNumber
        {
            get { return (int)ViewState["ChatNumber"]; }
            set { ViewState["ChatNumber"] = value; }
        }

        /// <summary>
        /// -1 means the slot has not yet been resolved on this page instance.
        /// </summary>
        private int _chatParticipantSlot = -1;
        public int ChatIdNum
        {
            get { return ChatId; }
        }

        public string VAppPath
        {
            get { return WebPath.VirtualAppPath; }
        }

        /// <summary>
        /// Resolves the slot in order: from the field, then from view state, then by asking
        /// GetChatProperties for "chatparticipantslot". A result string such as
        /// "ChatParticipantSlot=3" yields key "chatparticipantslot" after lowercasing, and value 3,
        /// which is cached in both places. An unparsable value caches -1 in view state, so later
        /// postbacks do not query again. If the call fails or returns no matching key, nothing is
        /// cached and the next read queries again.
        /// </summary>
        public int ChatParticipantSlot
        {
            get
            {
                if (_chatParticipantSlot == -1)
                {
                    var cps = ViewState["ChatParticipantSlot"];
                    if (cps != null)
                    {
                        this._chatParticipantSlot = (int)cps;
                    }
                    else
                    {
                        var request = new string[] { "chatparticipantslot" };
                        var RequestResults = ChatsService.GetChatProperties(CurrentUser.UserName, CurrentUser.Password,
                            ChatId, request
                        );
                        if (RequestResults.Result)
                        {
                            foreach (var s in RequestResults.RequestResults)
                            {
                                // The split is at the first '=', so a value that itself contains
                                // '=' keeps it.
                                var splitHere = s.IndexOf('=');
                                if (splitHere != -1)
                                {
                                    string key = s.Substring(0, splitHere);
                                    string value = s.Substring(splitHere + 1);

                                    switch (key.ToLowerInvariant())
                                    {
                                        case "chatparticipantslot":
                                            int parsedInt = -1;
                                            if (!int.TryParse(value, out parsedInt))
                                            {
                                                parsedInt = -1;
                                            }
                                            this._chatParticipantSlot = parsedInt; 
                                            this.ViewState["ChatParticipantSlot"] = this._chatParticipantSlot;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                return _chatParticipantSlot;
            }
            set
            {
                _chatParticipantSlot = value;
                ViewState["ChatParticipantSlot"] = value;
            }
        }

        public string ConnectionRestoredText
        {
            get { return GlobalStrings.ConnectionRestored; }
        }
        #endregion

        #region private vars

        /// <summary>
        /// Holds the results of the three permission checks, built fresh by GetPermissions on each
        /// call.
        /// </summary>
        private class ChatPermissions
        {
            public bool canTakeOwnership;
            public bool canAddNote;
            public bool canReply;
        }

        /// <summary>
        /// The current user owns the chat when the chat's agent ID equals their user ID.
        /// </summary>
        bool IsChatOwner
        {
            get { return Chat.IdAgent == CurrentUser.UserID; }
        }

        bool? _takeOwnership = null;
        bool TakeOwnership
        {
            get
            {
                // Read once from the takeownership query value. A null result, when the value is
                // missing or not a boolean, counts as false.
                if (!_takeOwnership.HasValue)
                    _takeOwnership = Request.QueryBool("takeownership") ?? false;
                return _takeOwnership.Value;
            }
        }
        #endregion
        #region Page_Init
        protected override void OnPreInit(EventArgs e)
        {
            // The theme has to be assigned in PreInit, because ASP.NET rejects setting Page.Theme
            // at any later stage.
            this.Theme = "Default";
            base.OnPreInit(e);
        }
        #endregion
        #region OnInit
        protected override void OnInit(EventArgs e)
        {
            this.btnEndChat.Click += new System.EventHandler(this.btnEndChat_Click);
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }
        #endregion
        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs before the first-load steps and on every postback, so the chat service and
            // button text are present on each request.
            DoAllPostbackInitialization();
            if (!IsPostBack)
            {
                SetPageTitle(GlobalStrings.LiveChat);
                SetBackButtonUrl("ChatNavigation.aspx");
                SetFieldLabels();
                // SetActions can call TakeChat, which redirects. On that request FillViewMenu,
                // LoadChat and the update script do not run.
                SetActions();
                FillViewMenu();
                LoadChat();
                StartChatUpdateScript();
            }
        }
        #endregion

        #region DoAllPostbackInitialization
        private void DoAllPostbackInitialization()
        {
            //Setup the chat updates script.
            ((MRS.MasterPages.MobileMain)Master).SetupChatScript();

            //Set the send button value.
            btnSend.Value = GlobalStrings.Send;
        }
        #endregion
        #region SetFieldLabels
        private void SetFieldLabels()
        {
            btnEndChat.Text = GlobalStrings.EndChat;
            lblViewsHeader.Text = GlobalStrings.Views;
        }
        #endregion
        #region LoadChat()
        /// <summary>
        /// Records the current user and the chat ID in view state. Non-owners get a read-only view,
        /// with the send list, reply box and end button hidden.
        /// </summary>
        private void LoadChat()
        {
            //remembers the user that spawned this chat session (if its a pooled chat, we get the pool id of the intended recipient rather)
            OriginalUserID = CurrentUser.UserID;
            //Remembers the number of the chat being loaded
            ChatNumber = Chat.ID;

            //Required toolbar controls
            if (!IsChatOwner)
            {
                ulSend.Visible = false;
                divReplyBox.Visible = false;
                btnEndChat.Visible = false;
            }
        }

        #endregion
        #region StartChatUpdateScript()
        private void StartChatUpdateScript()
        {
            // Schedules the client-side UpdateChat function after chatUpdateFrequencyInitial. Both
            // must exist in the page's client script. The "startupdating" key stops the script
            // from being registered twice in one response.
            ScriptManager.RegisterStartupScript(this, GetType(), "startupdating", "chatUpdateEvent = setTimeout('UpdateChat()', chatUpdateFrequencyInitial);", true);
        }
        #endregion
        #region FillViewNavigation
        /// <summary>
        /// Each link carries the chat ID. With ChatId 42 and a VirtualAppPath of /mrs/, the details
        /// link becomes /mrs/Mobile/ChatDetails.aspx?chatId=42.
        /// </summary>
        private void FillViewMenu()
        {
            StringBuilder sbMenu = new StringBuilder();
            AddNavigationItem(GlobalStrings.Transcript, string.Format("ChatFullTranscript.aspx?chatId={0}", ChatId), sbMenu);
            AddNavigationItem(GlobalStrings.CustomFields, string.Format("CustomFields.aspx?chatId={0}", ChatId), sbMenu);
            AddNavigationItem(GlobalStrings.Details, string.Format("ChatDetails.aspx?chatId={0}", ChatId), sbMenu);
            AddNavigationItem(GlobalStrings.Comments, string.Format("ChatComments.aspx?chatId={0}", ChatId), sbMenu);
            AddNavigationItem(GlobalStrings.FilesOneWord, string.Format("ChatFiles.aspx?chatId={0}", ChatId), sbMenu);
            AddNavigationItem(GlobalStrings.TimeLogs, string.Format("TimeLogs.aspx?chatId={0}", ChatId), sbMenu);
           
            ltrlViews.Text = sbMenu.ToString();
        }
        #endregion
        #region SetActions
        /// <summary>
        /// Owners and non-owners outside the chat's group get no extra actions, and the literal is
        /// set to an empty string. A permitted non-owner gets a button, or gets the chat
        /// transferred at once when takeownership is true.
        /// </summary>
        private void SetActions()
        {
            StringBuilder sbActions = new StringBuilder();
            if (!IsChatOwner)
            {
                ChatPermissions permissions = GetPermissions();
                if (permissions.canTakeOwnership)
                {
                    if (TakeOwnership)
                        TakeChat();
                    else
                        sbActions.AppendFormat("<ul class=\"pageitem\"><li class=\"button\"><input type=\"button\" id=\"btnTakeOwnership\" onclick=\"TakeOwnershipClick();\" value=\"{0}\" /></li></ul>", Strings.ButtonBar.TakeOwnership);
                }
            }
            ltrlAdditionalActions.Text = sbActions.ToString();
        }

        # endregion

        #region TakeChat
        private void TakeChat()
        {
            // Transfers the chat to the current user within the chat's existing group, passing an
            // empty final argument. The redirect reloads the page without takeownership, so the
            // transfer is not repeated and the user now sees the owner view.
            ChatsService.TransferChat(CurrentUser.UserName, CurrentUser.Password, ChatId, Chat.IdGroup, CurrentUser.UserID, "");
            Response.Redirect(string.Format("ActiveChat.aspx?ChatId={0}", ChatId));
        }
        #endregion
        #region AddNavigationItem
        private void AddNavigationItem(string text, string url, StringBuilder sbMenu)
        {
            // Every item links under VirtualAppPath + "Mobile/". The text is inserted into the
            // markup as given.
            sbMenu.AppendFormat("<li class=\"menu\"><a href=\"{0}Mobile/{1}\"><span class=\"name\">{2}</span><span class=\"arrow\"></span></a></li>", WebPath.VirtualAppPath, url, text);
        }
        #endregion
        #region GetPermissions
        /// <summary>
        /// Fetches the user's groups once and passes the same result to all three checks by ref.
        /// </summary>
        ChatPermissions GetPermissions()
        {
            ChatPermissions permissions = new ChatPermissions();
            // get the current groups for this user/agent
            svcOrganization service = new svcOrganization();
            svcOrganization.GroupInfoArrayResult gir = service.GetGroupsForUser(CurrentUser.UserName, CurrentUser.Password, CurrentUser.UserID);

            permissions.canTakeOwnership = CanTakeOwnership(Chat, ref gir);
            permissions.canAddNote = CanAddNote(Chat, ref gir);
            permissions.canReply = CanReply(Chat, Chat.IdAgent, ref gir);
            return permissions;
        }
        #endregion

        #region CanTakeOwnership
        /// <summary>
        /// Returns false for the user's own chat. Otherwise it returns true only when the chat's
        /// group is among the user's groups, and a failed group lookup gives false.
        /// </summary>
        bool CanTakeOwnership(svcChats.ChatInfo chat, ref svcOrganization.GroupInfoArrayResult result)
        {
            if (chat.IdAgent == CurrentUser.UserID)
                return false;

            if (result.Result)
            {
                foreach (svcOrganization.GroupInfo g in result.Groups)
                {
                    if (chat.IdGroup == g.ID)
                        return true;
                }
            }
            return false;
        }
        #endregion
        #region CanAddNote
        bool CanAddNote(svcChats.ChatInfo chat, ref svcOrganization.GroupInfoArrayResult result)
        {
            //deleted chats cannot receive a comment
            if (chat.IsDeleted)
                return false;

            // Managers may add notes to any chat that is not deleted, whatever their groups. Other
            // users need membership in the chat's group.
            if (CurrentUser.IsManager)
                return true;
            else
            {
                if (result.Result)
                {
                    foreach (svcOrganization.GroupInfo g in result.Groups)
                    {
                        if (chat.IdGroup == g.ID)
                            return true;
                    }
                }
            }
            return false;
        }
        #endregion
        #region CanReply
        /// <summary>
        /// A deleted chat returns false. Otherwise only the chat's own agent gets true.
        /// </summary>
        bool CanReply(svcChats.ChatInfo chat, int chatAgentID, ref svcOrganization.GroupInfoArrayResult result)
        {
            //deleted chats cannot receive a reply
            if (chat.IsDeleted)
                return false;

            //agents can always reply to their own chats
            if (chatAgentID == CurrentUser.UserID)
                return true;

            return false;
        }
        #endregion
        #region btnEndChat_Click
        /// <summary>
        /// End the chat
        /// </summary>
        void btnEndChat_Click(object sender, EventArgs e)
        {
            //Redirect the agent to confirm closing the chat.
            string url = string.Format("ConfirmAction.aspx?ChatId={0}&confirmType=endChat", ChatId);
            Response.Redirect(url);
        }
        #endregion
    }
}
