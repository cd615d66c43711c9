/*
 * Sets up the agent's side of a chat channel. Each load adds the spell-check icon to the toolbar
 * and points the spell checker at the reply box, using the user's language dictionary when its
 * file is found. The host calls LoadChat, which stores the channel, an active flag and the current
 * user ID in ViewState. On the first request LoadChat also shows the chat table and starts
 * client-side polling. Preview mode hides the compose and toolbar areas on the first request. The
 * remaining properties feed the markup a sound path, the application path and resource strings.
 */
using System;
using System.IO;
using System.Web.UI;
using EvbeDex.Web;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses;
using BridaNix.Data;

namespace BridaNix.MRS.UserControls.ChatControls
{
    public partial class AgentChatInterface : System.Web.UI.UserControl
    {
        /// <summary>
        /// The click handler is attached during Init, so it is in place before postback events are
        /// raised.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            tbSpellCheck.Click += tbSpellCheck_Click;
            base.OnInit(e);
        }

        /// <summary>
        /// This is not kept in ViewState, but it is only read on the first request, so the host
        /// only needs to set it before the first load.
        /// </summary>
        public bool IsPreview { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            SetupToolbar();
            SetupSpellChecker();

            if (!IsPostBack && IsPreview)
                Page.ClientScript.RegisterStartupScript(GetType(), "SetPreviewMode", "document.getElementById('ComposeArea').style.display = 'none'; document.getElementById('ToolBarArea').style.display = 'none'; document.AdditionalResizeEvent();", true);
        }

        protected void tbSpellCheck_Click(object sender, ImageClickEventArgs e)
        {
            // ScriptManager registration lets the browser's spellCheck() call run after both
            // partial and full postbacks.
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "windowsresponses2", "spellCheck();", true);
        }

        /// <summary>
        /// The three values go into ViewState and survive postbacks. Showing the table and starting
        /// the update script happen only on the first request, so calling this again on a postback
        /// does not restart polling.
        /// </summary>
        public void LoadChat(int chatChannelId)
        {
            ChatChannelID = chatChannelId;
            IsActiveChat = true;
            ParticipantUserID = UserHelper.CurrentUser.UserID;
            if (!IsPostBack)
            {
                tblActiveChat.Visible = true;
                ScriptManager.RegisterStartupScript(this, GetType(), "startupdating", "ChatUpdateEvent = setTimeout('UpdateChat()', ChatUpdateFrequencyInitial);setInterval(\"FailSafe()\", 1000);", true);
            }
        }

        private void SetupToolbar()
        {
            ChatToolBar.Icons.Add(tbSpellCheck);
        }
        
        public string ChatSoundUrl
        {
            get
            {
                // The sound is looked up under the current skin, so each skin needs its own copy
                // of this file.
                return UserHelper.SelectedSkinVPath + "Sounds/Chat_ClientMessage.mp3";
            }
        }

        private void SetupSpellChecker()
        {
            // Any exception during setup is caught and ignored, so the page still renders.
            // Settings applied before the failure stay in place.
            try
            {
                STRadHelper.Setup(UserHelper.CurrentUser.UserData, spellChecker, Page);

                spellChecker.HandlerUrl = "Telerik.Web.UI.SpellCheckHandler.axd";

                string dictionaryDir = GlobalSettings.DynamicSiteInfo.DictionaryDirectory;
                // A trailing separator is added when missing. For example, C:\Dicts with language
                // en-US becomes C:\Dicts/ and is checked as C:\Dicts/en-US.tdf.
                if (dictionaryDir.EndsWith("/") == false && dictionaryDir.EndsWith("\\") == false)
                    dictionaryDir += "/";

                string checkDictionaryPath = string.Format(dictionaryDir + "{0}.tdf", UserHelper.CurrentUser.UserData.Language);

                spellChecker.DictionaryPath = dictionaryDir;

                // The language is set only when that dictionary file exists. Otherwise the spell
                // checker keeps its default language.
                if (new FileInfo(checkDictionaryPath).Exists)
                    spellChecker.DictionaryLanguage = UserHelper.CurrentUser.UserData.Language;

                // The client ID is used because checking happens in the browser against the
                // rendered element.
                spellChecker.ControlToCheck = txtReply.ClientID;
            }
            catch { }
        }

        public int ChatChannelID
        {
            get
            {
                // A missing or unparsable value yields 0.
                int val = 0;
                object sVal = ViewState["ChatChannelID"];
                if (sVal != null)
                    int.TryParse(sVal.ToString(), out val);
                return val;
            }
            set { ViewState["ChatChannelID"] = value; }
        }

        public int ParticipantUserID
        {
            get
            {
                int val = 0;
                object sVal = ViewState["ParticipantUserID"];
                if (sVal != null)
                    int.TryParse(sVal.ToString(), out val);
                return val;
            }
            set { ViewState["ParticipantUserID"] = value; }
        }

        public bool IsActiveChat
        {
            get
            {
                // The flag is stored as a string. A missing entry gives null, TryParse fails, and
                // the result is false.
                string val = ViewState["IsActiveChat"] as string;
                bool val2;
                bool.TryParse(val, out val2);
                return val2;
            }
            set { ViewState["IsActiveChat"] = value.ToString(); }
        }

        public string VR
        {
            get
            {
                return WebPath.VirtualAppPath;
            }
        }
        public string PageString(string id)
        {
            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("UserControls.ChatControls.ChatInterface_" + id);
        }
    }
}
