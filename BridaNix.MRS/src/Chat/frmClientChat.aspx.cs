using System;
using System.Collections.Generic;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.HelperClasses.Chat;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.HelperClasses.HTTPHandlers;
using BridaNix.HelperClasses.Translation;
using EvbeDex.Web.HttpHandlers;

namespace BridaNix.MRS.Chat
{
    /// <summary>
    /// This is the visitor's chat window. It shows the assigned agent and lets the visitor end the
    /// chat.
    /// </summary>
    public class frmClientChat : CustomPage
    {
        protected BridaNix.MRS.UserControls.CommonScripts Scripts1;
        protected System.Web.UI.WebControls.Literal GoogleTranslateSection;
        protected System.Web.UI.WebControls.Literal btnPrint;
        protected System.Web.UI.WebControls.LinkButton btnClose;
        protected BridaNix.MRS.UserControls.FlashSoundControl flashSoundPlayer;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ChatArea;
        protected System.Web.UI.WebControls.Label lblChatContent;
        protected System.Web.UI.WebControls.Label AvatarLiteral;
        protected System.Web.UI.WebControls.Label lblAgentName;
        protected EvbeDex.Web.Controls.GlobalizedLabel lblIsTyping;
        protected System.Web.UI.HtmlControls.HtmlTableRow Tr1;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected EvbeDex.Web.Controls.TextToolbar ChatToolBar;
        protected EvbeDex.Web.Controls.TextToolbarIcon tbSound;
        protected EvbeDex.Web.Controls.TextToolbarIcon tbFileSend;
        protected System.Web.UI.WebControls.TextBox txtReply;
        protected EvbeDex.Web.Controls.SimpleButton btnSendReply;

        #region Public Properties

        /// <summary>
        /// Handlers are attached before base.OnInit so that they are in place for postback events.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            tbSound.Click += new System.Web.UI.ImageClickEventHandler(tbSound_Click);
            tbFileSend.Click += new System.Web.UI.ImageClickEventHandler(tbFileSend_Click);
            btnClose.Click += new EventHandler(btnClose_Click);
            base.OnInit(e);
        }

        /// <summary>
        /// Only One Session is allowed per page otherwise we will have issues with multiple Polling Agents Updating
        /// the visitors chat area since now they are stored in the session
        /// </summary>
        public string WindowID
        {
            get
            {
                return ChatManager.GetWindowID().ToString();
            }
        }

        public string ChatSoundUrl
        {
            get
            {
                return UserHelper.SelectedSkinVPath + "Sounds/Chat_ClientMessage.mp3";
            }
        }

        /// <summary>
        /// Chat Number Linked to this Chat Item
        /// </summary>
        public string ChatNumber
        {
            get
            {
                // This comes straight from the query string and can be null; every chat lookup on
                // the page uses it.
                return Request.QueryString["ChatNumber"];
            }
        }

        /// <summary>
        /// String to set the translation direction
        /// </summary>
        public string AutoTranslateLanguage
        {
            get
            {
                // When chat translation is turned off, the result is empty, and Page_Load then
                // hides the translate section.
                if (!Global.Settings.DB_GoogleTranslateChats) return "";
                return GoogleTranslation.GetGoogleSafeCulture(ChatManager.GetChatSession(ChatNumber).GoogleTranslationLanguage);
            }
        }

        /// <summary>
        /// Saved Set of Public Chat Numbers
        /// </summary>
        public List<string> CurrentChatNumbers
        {
            get
            {
                // The list is created on first access, so callers never get null.
                if (Session["CurrentChatNumber"] == null) Session["CurrentChatNumber"] = new List<string>();
                return (List<string>)Session["CurrentChatNumber"];
            }
            set
            {
                Session["CurrentChatNumber"] = value;
            }
        }

        /// <summary>
        /// Participant Slot For this Public Chat
        /// </summary>
        public int PublicChatParticipantSlot
        {
            get
            {
                int result;
                // When the slot is missing or not a number, -1 is returned.
                if (!int.TryParse(Request.QueryString["ChatParticipantSlot"], out result)) result = -1;
                return result;
            }
        }

        /// <summary>
        /// Url To Handle Pushed Pages
        /// </summary>
        public string UrlToPushedPages
        {
            get
            {
                return WebPath.VirtualAppPath + "Chat/frmPushedWebPage.aspx";
            }
        }
        protected string UrlToPostChat
        {
            get
            {
                return WebPath.HttpAbsoluteRootPath + "Chat/frmClientPostChat.aspx?c=" + ChatNumber;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// This Should Never Be Called But is here for testing purposes, might be needed later on to
        /// Allow the client to send files for support reasons
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void tbFileSend_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
        }

        /// <summary>
        /// Requisite For function, Not Called for this Class, However is used in SoundsBridge.js
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void tbSound_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
        }

        /// <summary>
        /// Perform Setup Tasks
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The assignment sets Visible, and that same value decides the if. The translate
            // section is shown only when a language is set.
            if (GoogleTranslateSection.Visible = !string.IsNullOrEmpty(AutoTranslateLanguage))
            {
                //This controls the actual javascript toggles
                GoogleTranslateSection.Text = "<script type=\"text/javascript\" src=\"https://www.google.com/jsapi\"></script><script type=\"text/javascript\">google.load(\"language\", \"1\");</script>";
                // DoTranslate is run every 49 ms for as long as the window stays open.
                System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "starttranslating", "setInterval(\"DoTranslate()\", 49);", true);
            }
            btnPrint.Text = Strings.ButtonBar.Print;
            btnClose.Text = Strings.ButtonBar.EndChat;
            CommonCssHandler.RegisterCommonCssFile(Master, "SV5_TabControlPanel;SV5_TextToolbar");
            Title = GlobalStrings.LiveChat;
            txtReply.Focus();            
            
            //Setup the Chat Toolbar
            SetupToolbar();

            //Load the Assigned Agent's Name and Information
            if (!IsPostBack)
            {
                // The agent is looked up only on first load, so a chat number is added to
                // CurrentChatNumbers once per page visit.
                SetAssignedAgent();
            }

        }
        #endregion

        #region Private Methods
        private void SetupToolbar()
        {
            ChatToolBar.Icons.Add(tbSound);
            ChatToolBar.Icons.Add(tbFileSend);
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            //Save Event
            ChatEntity entity = ChatEntity.GetFromNumber(ChatNumber);
            // The close event is written before the session is closed. The entity is looked up
            // from the same ChatNumber.
            ChatEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Chat_ClosedByUser,
                        entity,
                        UserHelper.ManagementUser.UserID,
                        BridaNix.Data.HelperClasses.InterfaceUsedTypes.UserWebInterface);

            ChatManager.CloseSession(UserHelper.ManagementUser.UserID, ChatNumber);
            // The visitor is redirected to the post-chat page with the same chat number, matching
            // UrlToPostChat.
            Response.Redirect(WebPath.HttpAbsoluteRootPath + "Chat/frmClientPostChat.aspx?c=" + ChatNumber);
        }
        private void SetAssignedAgent()
        {
            //Get Chat Session And Save Chat Number
            ChatSession session = ChatManager.GetSessionByNumber(ChatNumber);

            //Add Chat Number To Public ChatNumbers
            CurrentChatNumbers.Add(ChatNumber);


            //If This Web Room did not Receive an assignedd user then it is possible that it is a recovered chat that 
            //did not get assigned an agent since there were no agents left on the server prior to sending the request.
            //Because of this the visitor would be presented with a blank 
            if (session == null || session.UserID == 0) return; //fail silently and leave Chat Room with the default "Awaiting Agent" screen

            //UserEntity
            UserEntity user = BridaNix.Data.Caching.UserCache.GetByUserID(session.UserID);
            if (user != null)
            {
                //Associate Name and Picture to the Visitor's Window
                lblAgentName.Text = user.DisplayNameForChat;
                // Placeholder {1} is the application root and {0} is the handler query string,
                // which gives a URL like "/app/AvatarHandler.ashx?args".
                AvatarLiteral.Text = string.Format(@"<img src='{1}AvatarHandler.ashx?{0}' align='absmiddle' />",
                  AvatarHandler.GetQueryStringArgs(user), EvbeDex.Web.WebPath.VirtualAppPath);
            }
        }
        #endregion
    }
}
