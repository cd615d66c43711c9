/*
 * Code-behind for the agent chat window, which shows either a live chat with a co-chat pane or a
 * completed transcript. LoadChat is the entry point. It records the chat number and queue flag in
 * view state and works out whether the chat is active. It also gets a participant slot for the
 * current agent, fills hidden fields for the client script, and picks the live or completed layout
 * on the first request. Startup scripts it registers start polling, switch on print mode or
 * disable typing. Page_Load sets up the optional translation script, the toolbars and the two
 * spell checkers; OnInit wires the toolbar click handlers.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.Email;
using BridaNix.HelperClasses.Events;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using Telerik.Web.UI;

namespace BridaNix.MRS.UserControls.ChatControls
{
    public partial class ChatInterface : UserControl
    {
        public RadTabStrip TabStrip { get; set; }

        public bool IsPrintMode { get; set; }

        /// <summary>
        /// -1 marks the slot as not yet known; ChatParticipantSlot fills it lazily from view state.
        /// </summary>
        int _chatParticipantSlot = -1;

        public string WindowID { get { return ChatManager.GetWindowID().ToString(); } }
        public string VR { get { return EvbeDex.Web.WebPath.VirtualAppPath; } }

        public System.Int32 OriginalUserID
        {
            get { return (System.Int32)ViewState["OriginalUserID"]; }
            set { ViewState["OriginalUserID"] = value; }
        }

        public System.String ChatNumber
        {
            get { return (System.String)ViewState["ChatNumber"]; }
            set { ViewState["ChatNumber"] = value; }
        }

        /// <summary>
        /// Will either return an empty string or the translation language.
        /// </summary>
        public string AutoTranslateLanguage
        {
            // Returns "" when there is no chat session, when the session's translation language
            // has no culture mapping, or when chat translation is turned off in settings.
            // Otherwise it returns the culture of the management user's own language, not the
            // session's.
            get
            {
                if (null == ChatManager.GetChatSession(ChatNumber))
                {
                    return "";
                }

                if (string.IsNullOrEmpty(GoogleTranslation.GetGoogleSafeCulture(ChatManager.GetChatSession(ChatNumber).GoogleTranslationLanguage)))
                {
                    return "";
                }

                if (!Global.Settings.DB_GoogleTranslateChats)
                {
                    return "";
                }
                
                return GoogleTranslation.GetGoogleSafeCulture(UserHelper.ManagementUser.Language);
            }
        }

        public int ChatParticipantSlot
        {
            // The cached field wins; only while it is -1 is the view state string parsed. E.g. a
            // stored "3" yields 3, while an absent or unparsable value leaves -1.
            get
            {
                int val;

                if ((_chatParticipantSlot == -1) && (int.TryParse(ViewState["ChatParticipantSlot"] as string, out val)))
                {
                    _chatParticipantSlot = val;
                }

                return _chatParticipantSlot;
            }
            set
            {
                // Writes both the field and view state, so later reads in this request and the
                // next postback agree.
                _chatParticipantSlot = value;
                ViewState["ChatParticipantSlot"] = value.ToString();
            }
        }

        public bool IsQueue
        {
            // Stored as a string; when the entry is missing, TryParse fails and leaves false, so
            // every one of these flags defaults to false.
            get
            {
                bool val;
                bool.TryParse(ViewState["IsQueue"] as string, out val);
                return val;
            }
            set
            {
                ViewState["IsQueue"] = value.ToString();
            }
        }

        public bool IsActiveChat
        {
            get
            {
                bool val;
                bool.TryParse(ViewState["IsActiveChat"] as string, out val);
                return val;
            }
            set
            {
                ViewState["IsActiveChat"] = value.ToString();
            }
        }

        public bool InitialShowCoChat
        {
            get
            {
                bool val;
                bool.TryParse(ViewState["InitialShowCoChat"] as string, out val);
                return val;
            }
            set
            {
                ViewState["InitialShowCoChat"] = value.ToString();
            }
        }

        public bool InitialShowInactiveCoChat
        {
            get
            {
                bool val;
                bool.TryParse(ViewState["InitialShowInactiveCoChat"] as string, out val);
                return val;
            }
            set
            {
                ViewState["InitialShowInactiveCoChat"] = value.ToString();
            }
        }

        public TextBox TxtReply
        {
            get { return txtReply; }
        }

        /// <summary>
        /// Prefixes the id with the control's resource key path before the global resource lookup.
        /// </summary>
        public string PageString(string id)
        {
            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("UserControls.ChatControls.ChatInterface_" + id);
        }

        /// <summary>
        /// Handlers are attached before base.OnInit so they exist before postback events are raised
        /// later in the page life cycle.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.tbCannedReply.Click += new ImageClickEventHandler(tbCannedReply_Click);
            this.tbSpellCheck.Click += new ImageClickEventHandler(tbSpellCheck_Click);
            this.tbToggleHtml.Click += new ImageClickEventHandler(tbToggleHtml_Click);
            this.tbCoSpellCheck.Click += new ImageClickEventHandler(tbCoSpellCheck_Click);
            base.OnInit(e);
        }

        /// <summary>
        /// The translation literal is always filled but emitted only when a translation language
        /// exists; when it is, the client DoTranslate function is called every 49 ms.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            GoogleTranslateSection.Visible = !string.IsNullOrEmpty(AutoTranslateLanguage);

            GoogleTranslateSection.Text =
                "<script type=\"text/javascript\" src=\"https://www.google.com/jsapi\"></script>"
                + "<script type=\"text/javascript\">google.load(\"language\", \"1\");</script>";

            if (GoogleTranslateSection.Visible)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "starttranslating", "setInterval(\"DoTranslate()\", 49);", true);
            }

            this.SetupToolbar();
            this.SetupSpellChecker();
        }

        /// <summary>
        /// Both checkers share one setup; only the control each one checks differs.
        /// </summary>
        private void SetupSpellChecker()
        {
            STRadHelper.Setup(UserHelper.ManagementUser.UserData, this.spellChecker, this.Page);
            STRadHelper.Setup(UserHelper.ManagementUser.UserData, this.coSpellChecker, this.Page);
            
            this.spellChecker.ControlToCheck = this.txtReply.ClientID;
            this.coSpellChecker.ControlToCheck = this.cotxtReply.ClientID;

            
            // The dictionary file is named after the user's language, e.g. "de-DE" looks for
            // "de-DE.tdf" in the dictionary directory; if that file is absent both checkers fall
            // back to "en-US".
            var path = Path.Combine(GlobalSettings.DynamicSiteInfo.DictionaryDirectory, string.Format("{0}.tdf", UserHelper.ManagementUser.Language));
            if (new FileInfo(path).Exists)
            {
                this.coSpellChecker.DictionaryLanguage = this.spellChecker.DictionaryLanguage = UserHelper.ManagementUser.Language;
            }
            else
            {
                this.coSpellChecker.DictionaryLanguage = this.spellChecker.DictionaryLanguage = "en-US";
            }

            this.coSpellChecker.DictionaryPath = this.spellChecker.DictionaryPath = GlobalSettings.DynamicSiteInfo.DictionaryDirectory;

            // Reads the language just assigned, so any "en-" language, including the fallback,
            // uses the phonetic provider and every other language uses the Word provider.
            this.coSpellChecker.SpellCheckProvider = this.spellChecker.SpellCheckProvider = spellChecker.DictionaryLanguage.StartsWithInvariant("en-") ? SpellCheckProvider.PhoneticProvider : SpellCheckProvider.MicrosoftWordProvider;
        }

        #region Spell Check related methods
        protected void tbCoToggleHtml_Click(object sender, ImageClickEventArgs e)
        {
            // This uses the same type and key as tbToggleHtml_Click, and ScriptManager keeps only
            // the first block registered under a given type and key in a request.
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "windowsresponses1", "isCoHtmlToggled = !isCoHtmlToggled;", true);
        }

        protected void tbCoSpellCheck_Click(object sender, ImageClickEventArgs e)
        {
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "windowsresponses2", "coSpellCheck();", true);
        }
        #endregion

        protected void tbToggleHtml_Click(object sender, ImageClickEventArgs e)
        {
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "windowsresponses1", "isHtmlToggled = !isHtmlToggled;", true);
        }

        protected void tbSpellCheck_Click(object sender, ImageClickEventArgs e)
        {
        }

        protected void tbCannedReply_Click(object sender, ImageClickEventArgs e)
        {
            // Opens the insert-response popup through the parent window's function when it exists,
            // otherwise through the local one; doubled braces are escapes for string.Format.
            ScriptManager.RegisterStartupScript(Page, GetType(), "windowsresponses3", string.Format("if (parent.ShowGenericRadWindowSub) {{ parent.ShowGenericRadWindowSub('{0}UserControls/Popups/frmInsertResponse.aspx?type=chat', 280, 360, null); }} else {{ ShowGenericRadWindowSub('{0}UserControls/Popups/frmInsertResponse.aspx?type=chat', 280, 360, null); }}", EvbeDex.Web.WebPath.VirtualAppPath), true);
        }

        /// <summary>
        /// Icons are added on every Page_Load call.
        /// </summary>
        private void SetupToolbar()
        {
            this.ChatToolBar.Icons.Add(this.tbCannedReply);
            this.ChatToolBar.Icons.Add(this.tbSpellCheck);
            this.ChatToolBar.Icons.Add(this.tbToggleHtml);

            this.CoChatToolBar.Icons.Add(this.tbCoSpellCheck);
        }

        /// <summary>
        /// ChatNumber must be set before the session checks, because they read the property rather
        /// than the argument.
        /// </summary>
        public void LoadChat(string chatNumber, bool isQueue)
        {
            this.IsQueue = isQueue;
            this.hdnChatNumber.Value = chatNumber;
            this.ChatNumber = chatNumber;
            bool active = ChatManager.IsActiveSession(ChatNumber);
            // A queued chat is never treated as active even when its session is live; the co-chat
            // pane opens initially only for an active chat where this agent is not the primary
            // agent.
            this.IsActiveChat = (active && !IsQueue);
            this.InitialShowCoChat = (!IsQueue && active && !ChatManager.IsPrimaryAgentForChat(this.ChatNumber, UserHelper.ManagementUser.UserID));

            // A slot is requested only once per control state and only for an active chat; an
            // inactive chat keeps -1, which is still written to the hidden field.
            if (this.ChatParticipantSlot == -1)
            {
                if (active)
                {
                    var participant = new ChatAgentParticipant() { agentId = UserHelper.ManagementUser.UserID, displayName = UserHelper.ManagementUser.UserData.DisplayNameForChat };

                    this.ChatParticipantSlot = ChatManager.GetParticipantSlot(chatNumber, participant);
                }
            }
            // The chat window's script pings with the slot and reads the chat number from these fields.
            this.hdnChatParticipantSlot.Value = this.ChatParticipantSlot.ToString();
            this.hdnIsQueue.Value = this.IsQueue.ToString();

            // The layout choice and the polling script are set only on the first request, not on
            // postbacks.
            if (IsPostBack == false)
            {
                this.tblActiveChat.Visible = active && !IsQueue;
                this.tblCompletedChat.Visible = (!active) || IsQueue;

                if (this.tblCompletedChat.Visible == false)
                {
                    // Show the realtime chat
                    ScriptManager.RegisterStartupScript(this, GetType(), "startupdating", "ChatUpdateEvent = setTimeout('UpdateChat()', ChatUpdateFrequencyInitial);setInterval(\"FailSafe()\", 1000);", true);
                }
            }

            // Print mode applies only to chats that are not active; the script switches the
            // transcript areas to their print classes and makes the completed table visible.
            if (IsPrintMode && !IsActiveChat)
            {
                string printSetupScript = "\r\n" +
                    "                    isPrintMode = true;\r\n" +
                    "                    $('#MainChatTranscriptArea').attr('class', 'ChatTranscriptPrintArea');\r\n" +
                    "                    $('#CoChatTranscriptArea').attr('class', 'CoChatTranscriptPrintArea');\r\n" +
                    "                    $('#" + this.tblCompletedChat.ClientID + "').css('visibility', 'visible');";

                ScriptManager.RegisterStartupScript(Page, GetType(), "EnablePrintMode", printSetupScript, true);
            }

            // The transcript is rewritten on every call while the completed layout is visible,
            // including postbacks.
            if (this.tblCompletedChat.Visible)
            {
                WriteChatContent();
            }

            if (IsActiveChat == false)
            {
                ScriptManager.RegisterStartupScript(Page, GetType(), "DisableTyping", "DisableTypingArea();", true);
            }
        }

        /// <summary>
        /// Returns without output for an empty chat number. Otherwise it fetches the main and
        /// co-chat HTML for the current user and emits them unencoded through PassThrough literals.
        /// InitialShowInactiveCoChat is true only when the co-chat HTML is non-empty.
        /// </summary>
        public void WriteChatContent()
        {
            if (ChatNumber.Length == 0) return;

            var result = ChatHelper.GetHtmlFormattedChatText(ChatNumber, new ChatEntryRequester(UserHelper.ManagementUser.UserID));

            this.lblCompletedChatContent2.Text = result.MainChatHtml.ToString();
            this.lblCompletedChatContent2.Mode = LiteralMode.PassThrough;

            string coChat = result.CoChatHtml.ToString();
            this.lblCompletedCoChatContent.Text = coChat;
            this.lblCompletedCoChatContent.Mode = LiteralMode.PassThrough;
            this.InitialShowInactiveCoChat = coChat.Length > 0;
        }
    }
}
