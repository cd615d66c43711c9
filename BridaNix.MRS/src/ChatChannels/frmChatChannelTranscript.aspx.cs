/*
 * Serves the full transcript of one chat channel, chosen by the chatchannelid query string, as a
 * minimal HTML page. OnInit redirects to the application root when enterprise features are off, or
 * when the channel is missing or its type is disabled. Page_Load then checks the user's access and
 * writes the transcript to a uniquely named temp file. It reads the file back HTML-encoded inside
 * a pre block between jump links, then deletes it. ChatChannel caches the loaded entity on the
 * page instance, so the checks and the transcript all use the same channel.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BridaNix.MRS.ChatChannels
{
    public partial class frmChatChannelTranscript : System.Web.UI.Page
    {
        private BridaNix.Data.ChatChannelEntity _ChatChannel;

        protected override void OnInit(EventArgs e)
        {
            // IsEnabled returns false for a missing channel, so a bad or absent id is also
            // redirected here.
            if (!BridaNix.MRS.HelperClasses.CustomPage.HasEnterpriseFunctionality || !IsEnabled())
            {
                Response.Redirect(EvbeDex.Web.WebPath.VirtualAppPath + "Default.aspx");
            }

            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Without access this returns before anything is written.
                if (this.ChatChannel == null || !BridaNix.HelperClasses.Chat.ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, BridaNix.MRS.HelperClasses.UserHelper.CurrentUser.UserID))
                    return;

                string fileName = this.CreateTranscriptFile();
                if (string.IsNullOrEmpty(fileName)) return;

                // The title is encoded once here, so the writes below insert it as is.
                string title = Server.HtmlEncode(BridaNix.Data.GlobalStrings.AgentChatTranscript + " - " + ChatChannel.ChatChannelName);
                Response.Write(string.Format("<html><head><title>{0}</title></head>", title));
                Response.Write(string.Format("<body><a id=\"A\" /><h3>{0}</h3><hr />", title));
                Response.Write(string.Format("<a id=\"B\" href=\"#Z\">{0}</a><pre>", BridaNix.Data.GlobalStrings.JumpToBottom));

                // Print Transcript From File with HTML Encoding to prevent XSS Attack.
                try
                {
                    // A read failure is swallowed and leaves the pre block empty. The finally
                    // block still attempts to delete the temp file in either case.
                    System.IO.StreamReader sr = new System.IO.StreamReader(fileName);
                    Response.Write(Server.HtmlEncode(sr.ReadToEnd()));
                    sr.Close();
                }
                catch { }
                finally
                {
                    try { System.IO.File.Delete(fileName); }
                    catch { }
                }

                // Anchors A and Z at the top and bottom are the targets of the two jump links.
                Response.Write(string.Format("</pre><a id=\"Z\" href=\"#A\">{0}</a></body></html>", BridaNix.Data.GlobalStrings.JumpToTop));
            }
            catch
            {
            }
        }

        public string CreateTranscriptFile()
        {
            if (!System.IO.Directory.Exists(BridaNix.MRS.HelperClasses.GlobalSettings.DynamicSiteInfo.TempDirectory))
            {
                return null;
            }
            string transcript;
            // A GUID in "N" format gives 32 hex digits; the loop draws again if a file with that
            // name already exists.
            string filename = Guid.NewGuid().ToString("N") + ".txt";
            while (System.IO.File.Exists(System.IO.Path.Combine(BridaNix.MRS.HelperClasses.GlobalSettings.DynamicSiteInfo.TempDirectory, filename)))
            {
                filename = Guid.NewGuid().ToString("N") + ".txt";
            }

            string path = System.IO.Path.Combine(BridaNix.MRS.HelperClasses.GlobalSettings.DynamicSiteInfo.TempDirectory, filename);
            // MinValue to MaxValue with no row limit asks for the channel's whole history.
            BridaNix.HelperClasses.Chat.ChatChannelTranscript t = new BridaNix.HelperClasses.Chat.ChatChannelTranscript(ChatChannel.ChatChannelID, true)
            {
                StartUTC = DateTime.MinValue,
                EndUTC = DateTime.MaxValue,
                LastRowsToRetrieve = null
            };
            transcript = t.Get();

            System.IO.File.WriteAllText(path, transcript);
            return System.IO.Path.Combine(BridaNix.MRS.HelperClasses.GlobalSettings.DynamicSiteInfo.TempDirectory, filename);
        }

        public bool IsEnabled()
        {
            if (this.ChatChannel == null) return false;
            // Short-lived channels depend on the instant messenger setting and all others on the
            // chat rooms setting; for example, a short-lived channel is disabled when
            // EnableAgentInstantMessenger is false, even if chat rooms are on.
            if ((ChatChannel.IsShortLivedChannel && !BridaNix.Data.GlobalVariables.EnableAgentInstantMessenger.Value)
                || (!ChatChannel.IsShortLivedChannel && !BridaNix.Data.GlobalVariables.EnableAgentChatRooms.Value))
            {
                return false;
            }
            return true;
        }

        public BridaNix.Data.ChatChannelEntity ChatChannel
        {
            get
            {
                // When the id is absent or non-numeric, the field stays null and the parse is
                // repeated on each access.
                if (_ChatChannel != null) return _ChatChannel;
                int channelID = 0;
                if (int.TryParse(Request.QueryString["chatchannelid"] ?? string.Empty, out channelID))
                {
                    _ChatChannel = BridaNix.Data.ChatChannelEntity.Cache.Get(channelID);
                }
                return _ChatChannel;
            }
        }
    }
}
