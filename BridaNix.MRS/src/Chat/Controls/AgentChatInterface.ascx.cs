/*
 * Code-behind for the agent-to-agent chat window control. Each load registers the agent chat web
 * service with the page's ScriptManager so client script can call it. LoadChat stores the channel,
 * the active flag and the current user in ViewState so they survive postbacks, and on the first
 * request it starts the client polling loop. The other properties hand server values (client IDs,
 * polling interval, sound URL, application path, localized strings) to the markup and its scripts.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Chat.Controls
{
    /// <summary>
    /// This UserControl is for the main user interface for displaying the chat window for agent to agent chat within the management UI
    /// </summary>
    public partial class AgentChatInterface : System.Web.UI.UserControl
    {
        #region PageLoad
        /// <summary>
        /// PageLoad
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Requires a ScriptManager on the hosting page: GetCurrent returns null without one,
            // and this line would then throw.
            ScriptManager.GetCurrent(Page).Services.Add(new ServiceReference("~/Services/svcAgentChat.asmx"));
        }
        #endregion

        /// <summary>
        /// Gets the IsPreview property.
        /// </summary>
        public bool IsPreview { get; set; }

        /// <summary>
        /// The configured callback interval in milliseconds, as text for embedding in client
        /// script.
        /// </summary>
        public string LiveChatInterval { get { return Data.GlobalVariables.LiveChatCallbackIntervalMS.Value.ToString(); } }

        protected void tbSpellCheck_Click(object sender, ImageClickEventArgs e)
        {
            // Queues a client-side spellCheck() call to run with the response; the fixed key means
            // repeated registrations on one response add only one block.
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "windowsresponses2", "spellCheck();", true);
        }

        public void LoadChat(int chatChannelId)
        {
            ChatChannelID = chatChannelId;
            IsActiveChat = true;
            ParticipantUserID = UserHelper.CurrentUser.UserID;

            // The timers start only on the first request, so a postback does not add a second
            // UpdateChat timer or a second one-second FailSafe interval.
            if (!IsPostBack)
            {
                ScriptManager.RegisterStartupScript((Control)this, GetType(), "startupdating", "ChatUpdateEvent = setTimeout('UpdateChat()', ChatUpdateFrequencyInitial);setInterval(\"FailSafe()\", 1000);", true);
            }
        }

        public string ChatSoundUrl
        {
            get
            {  
                return UserHelper.SelectedSkinVPath + "Sounds/Chat_ClientMessage.mp3";
            }
        }

        public int ChatChannelID
        {
            get 
            {
                int chatChannelId = 0;
                object id = ViewState["ChatChannelID"];
                // A missing or unparsable ViewState entry yields 0, which is the value before
                // LoadChat has run.
                if (id != null) int.TryParse(id.ToString(), out chatChannelId);
                return chatChannelId;
            }
            set { ViewState["ChatChannelID"] = value; }
        }

        public int ParticipantUserID
        {
            get
            {
                int _participantUserId = 0;
                object id = ViewState["ParticipantUserID"];
                if (id != null) int.TryParse(id.ToString(), out _participantUserId);
                return _participantUserId;
            }
            set { ViewState["ParticipantUserID"] = value; }
        }

        public bool IsActiveChat
        {
            get
            {
                bool _isActiveChat;
                // Stored as the text "True" or "False". A missing entry makes the as-cast null,
                // and TryParse then leaves false.
                bool.TryParse(ViewState["IsActiveChat"] as string, out _isActiveChat);
                return _isActiveChat;
            }
            set { ViewState["IsActiveChat"] = value.ToString(); }
        }

        public string LblChatContent
        {
            // Exposes client IDs rather than server IDs, so script can find the elements inside
            // naming containers.
            get { return lblChatContent.ClientID; }
        }

        public string TxtReply
        {
            get { return txtReply.ClientID; }
        }

        public string VR { get { return EvbeDex.Web.WebPath.VirtualAppPath; } }

        public string PageString(string id)
        {
            // Appends the id to a fixed key prefix; for example, id "Send" looks up
            // "UserControls.ChatControls.ChatInterface_Send".
            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("UserControls.ChatControls.ChatInterface_" + id);
        }
    }
}
