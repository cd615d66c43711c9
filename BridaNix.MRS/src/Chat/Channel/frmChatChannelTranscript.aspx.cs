/*
 * Serves a chat channel's complete transcript as a plain HTML page. OnInit sends the visitor to
 * the site's default page unless enterprise functionality is present and this kind of chat is
 * turned on. Page_Load then checks the current user's access and has CreateTranscriptFile write
 * the transcript to a uniquely named temp file. It streams that file back HTML-encoded inside a
 * pre block and deletes it. The channel is resolved from the chatchannelid query value and held by
 * the ChatChannel property, which IsEnabled and both page events share.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.Caching;

using EvbeDex.Web;

namespace BridaNix.MRS.Chat.Channel
{
    public class frmChatChannelTranscript : Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        /// <summary>
        /// Filled lazily by ChatChannel; it stays null when the query value is missing, is not a
        /// number or is unknown to the cache.
        /// </summary>
        private ChatChannelEntity _ChatChannel;

        protected override void OnInit(EventArgs e)
        {
            // IsEnabled also returns false when no channel can be resolved, so a missing or bad
            // chatchannelid redirects too. Response.Redirect ends the response by default, so
            // base.OnInit is reached only when both checks pass.
            if (!CustomPage.HasEnterpriseFunctionality || !IsEnabled())
            {
                Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
                return;
            }
            base.OnInit(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // No channel or no access gives an empty response rather than an error, and the
                // outer catch swallows every exception in this method.
                if (ChatChannel == null || !BridaNix.HelperClasses.ChatChannels.ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, UserHelper.CurrentUser.UserID))
                    return;

                string path = CreateTranscriptFile();
                if (string.IsNullOrEmpty(path)) return;

                string title = BridaNix.Data.GlobalStrings.AgentChatTranscript + " - " + Server.HtmlEncode(ChatChannel.ChatChannelName);
                Response.Write(string.Format("<html><head><title>{0}</title></head>", title));
                Response.Write(string.Format("<body><a id=\"A\" /><h3>{0}</h3><hr />", title));
                // Anchors A and Z at the top and bottom let the jump links move between the two
                // ends of a long transcript.
                Response.Write(string.Format("<a id=\"B\" href=\"#Z\">{0}</a><pre>", BridaNix.Data.GlobalStrings.JumpToBottom));
                try
                {
                    StreamReader sr = new StreamReader(path);
                    // The file text is encoded so that chat content is shown as text and not read
                    // as markup inside the pre block.
                    Response.Write(Server.HtmlEncode(sr.ReadToEnd()));
                    sr.Close();
                }
                catch { }
                finally
                {
                    // Runs whether reading succeeded or failed, so each request's temporary file
                    // is removed; a failed delete is ignored.
                    try { File.Delete(path); }
                    catch { }
                }
                Response.Write(string.Format("</pre><a id=\"Z\" href=\"#A\">{0}</a></body></html>", BridaNix.Data.GlobalStrings.JumpToTop));
            }
            catch { }
        }
        /// <summary>
        /// Writes the full transcript to a newly named file in the temp directory and returns its
        /// path.
        /// </summary>
        public string CreateTranscriptFile()
        {
            // A new installation has no temporary folder yet.
            Directory.CreateDirectory(GlobalSettings.DynamicSiteInfo.TempDirectory);

            // Format N gives 32 hex digits with no hyphens, and a new GUID is drawn until the name
            // is unused in the temp directory.
            string filename = Guid.NewGuid().ToString("N") + ".txt";
            while (File.Exists(Path.Combine(GlobalSettings.DynamicSiteInfo.TempDirectory, filename)))
                filename = Guid.NewGuid().ToString("N") + ".txt";

            string physicalPath = Path.Combine(GlobalSettings.DynamicSiteInfo.TempDirectory, filename);

            // The minimum and maximum dates and a null row limit ask for the whole history rather
            // than a time window or only the last few rows.
            BridaNix.HelperClasses.ChatChannels.ChatChannelTranscript transcript = new BridaNix.HelperClasses.ChatChannels.ChatChannelTranscript(this.ChatChannel.ChatChannelID, true) 
                {
                    StartUTC = DateTime.MinValue,
                    EndUTC = DateTime.MaxValue,
                    LastRowsToRetrieve = (int?)null
                };

            string output = transcript.Get();
            File.WriteAllText(physicalPath, output);

            return Path.Combine(GlobalSettings.DynamicSiteInfo.TempDirectory, filename);
        }
        public bool IsEnabled()
        {
            if(ChatChannel == null)
                return false;
            // Short-lived channels depend on the instant messenger setting and other channels on
            // the chat rooms setting. For example, a short-lived channel with instant messaging
            // off gives false even when chat rooms are on.
            if ((ChatChannel.IsShortLivedChannel && !Global.Settings.DB_EnableAgentInstantMessenger)
                || (!ChatChannel.IsShortLivedChannel && !Global.Settings.DB_EnableAgentChatRooms))
                return false;
            return true;
        }

        public ChatChannelEntity ChatChannel
        {
            get
            {
                if (this._ChatChannel != null)
                    return this._ChatChannel;

                int ChatChannelID = 0;
                // When parsing fails or the cache returns null, the field stays null and the
                // lookup is tried again on the next access.
                if (Int32.TryParse(Request.QueryString["chatchannelid"] ?? string.Empty, out ChatChannelID))
                    this._ChatChannel = ChatChannelCache.Get(ChatChannelID);

                return this._ChatChannel;
            }
        }
    }
}
