/*
 * Serves a chat attachment as a file download. Page_Load reads the attachment id and hands it to
 * WriteAttachment. WriteAttachment admits a verified mobile session user, a management user, the
 * portal user who owns the chat, or a caller whose InfoGuid query value matches both a session
 * entry and the chat's guid. An admitted request whose file exists on disk is streamed by
 * SendFile; every other outcome writes a message built by GetMissingFileMessage. The Base64
 * helpers decode the "u" and "p" query values, which are decoded lazily and cached in fields.
 */
using System;
using System.Data;
using System.Web;
using BridaNix.Data;
using BridaNix.Data.Strings;
using BridaNix.HelperClasses;
using BridaNix.MRS.Services;
using EvbeDex.Web;
using System.IO;
using EvbeDex.Web.Controls;
using EvbeDex.Events;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Main.WebParts;
using EvbeDex.Web.Controls.ContentDisplay;
using BridaNix.HelperClasses.ContentDisplay;
using BridaNix.Data.HelperClasses.Indexing;
using System.Text;

namespace BridaNix.MRS.Chat
{
    public class frmAttachment : System.Web.UI.Page
    {
        /// <summary>
        /// Cache for the decoded value: null means not yet read, and an empty string means the
        /// value is absent or undecodable.
        /// </summary>
        string _mobileUserName;
        string _mobilePassword;

        private string MobileUserName
        {
            get
            {
                if (_mobileUserName == null)
                {
                    string userName = "";
                    _mobileUserName = "";
                    userName = Request.QueryString["u"] ?? "";
                    if (userName.HasValue())
                    {
                        try
                        {
                            // Malformed Base64 throws here, and the catch turns it into an empty
                            // string, so the getter itself never throws.
                            _mobileUserName = FromBase64String(userName);
                        }
                        catch
                        {
                            _mobileUserName = "";
                        }
                    }
                }

                return _mobileUserName;
            }
        }

        /// <summary>
        /// Works the same way as MobileUserName, but reads the "p" query value.
        /// </summary>
        private string MobilePassword
        {
            get
            {
                if (_mobilePassword == null)
                {
                    string userName = "";
                    _mobilePassword = "";
                    userName = Request.QueryString["p"] ?? "";
                    if (userName.HasValue())
                    {
                        try
                        {
                            _mobilePassword = FromBase64String(userName);
                        }
                        catch
                        {
                            _mobilePassword = "";
                        }
                    }
                }

                return _mobilePassword;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // The page only ever writes a file or a short message, so it keeps no view state.
            EnableViewState = false;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // When QueryInt yields no value, Page_Load writes nothing at all.
            int? attID = Request.QueryInt("attid");
            if (attID != null)
            {
                WriteAttachment(attID.Value);
            }
        }

        private void WriteAttachment(int attid)
        {
            string guidString = Request.QueryString["InfoGuid"] ?? "";
            // An absent InfoGuid leaves Guid.Empty, which skips the session lookup below.
            Guid g = new Guid();
            if (guidString.IsNullOrEmpty() == false)
            {
                g = new Guid(guidString);
            }

            // The key is the guid in "n" format, 32 hex digits without hyphens. Only the entry's
            // presence is tested, never its contents.
            object guidObj = g != Guid.Empty ? Session[g.ToString("n")] : null;
            var mobileUser = Session["MobileCurrentUser"] as Mobile.HelperClasses.MobileUserEntity;
            bool isMobileUser = mobileUser != null;
            if(isMobileUser)
            {
                int userID;
                // A mobile user must pass this check with the credentials stored in session; after
                // that, the per-chat check below is skipped.
                if (!UserVerification.VerifyUser(mobileUser.UserName, mobileUser.Password, mobileUser.UserName, out userID))
                {
                    Response.Write("Invalid Permissions");
                    return;
                }
            }
            else if (HelperClasses.UserHelper.ManagementUser.UserData == null && HelperClasses.UserHelper.PortalUser.UserData == null && guidObj == null)
            {
                // A caller with no access gets the same text as a missing attachment, so the two
                // cases look alike.
                Response.Write(GetMissingFileMessage(attid.ToString(), null));
                return;
            }

            try
            {
                // A failed lookup or any later exception lands in the catch, which reports the
                // attachment id as missing.
                ChatAttachmentEntity attachment = ChatAttachmentEntity.GetByChatAttachmentID(attid);
                ChatEntity attachmentChat = ChatEntity.GetByChatID(attachment.ChatID);
                // Management users and verified mobile users reach any chat. Others must own the
                // chat or hold its guid.
                if (!isMobileUser && HelperClasses.UserHelper.ManagementUser.UserData == null)
                {
                    bool isChatOwner = HelperClasses.UserHelper.PortalUser.UserData != null && HelperClasses.UserHelper.PortalUser.UserID == attachmentChat.UserID;
                    // Both conditions must hold: a session entry exists for g, and g equals the
                    // chat's own guid.
                    bool hasChatGuid = guidObj != null && new Guid(attachmentChat.ChatGuid.ToString()) == g;
                    if (!isChatOwner && !hasChatGuid)
                    {
                        Response.Write(GetMissingFileMessage(attid.ToString(), null));
                        return;
                    }
                }

                // The stored disk name is used only to locate the file; the original name is used
                // for display.
                string fileName = AttachmentStore.PhysicalPathForFile(attachment.FileNameOnDisk);
                if (File.Exists(fileName))
                {
                    SendFile(fileName, attachment.FileNameOriginal);
                }
                else
                {
                    // The original name is HTML-encoded because the message is written into an
                    // HTML response.
                    Response.Write(GetMissingFileMessage(HttpUtility.HtmlEncode(attachment.FileNameOriginal), null));
                }
            }
            catch
            {
                Response.Write(GetMissingFileMessage(attid.ToString(), null));
            }
            return;

        }

        private static string GetMissingFileMessage(string attID, string fullName)
        {
            // {0} receives either the id or the encoded name. Every caller here passes null for
            // fullName, so only this first line is returned.
            string messageOne = string.Format(BridaNix.Data.Strings.Tickets.frmAttachment.MissingFile, attID);
            if (!string.IsNullOrEmpty(fullName))
            {
                return string.Format("{0}<br />{1}", messageOne, fullName);
            }
            else
            {
                return messageOne;
            }
        }

        private void SendFile(string fullFileName, string friendlyName)
        {
            // With buffering off, Flush sends the headers at once, and WriteFile then streams the
            // body.
            Response.BufferOutput = false;
            Response.Clear();
            Response.ContentType = "application/octet-stream";
            // Strips any directory part, e.g. "reports/q1.pdf" becomes "q1.pdf".
            string fn = System.IO.Path.GetFileName(friendlyName);
            if (Request.UserAgent.ContainsInvariant("MSIE"))
            {
                // The name is UTF-8 URL-encoded for user agents containing "MSIE", so "a b.pdf"
                // becomes "a+b.pdf".
                fn = HttpUtility.UrlEncode(fn, System.Text.Encoding.UTF8);
            }

            Response.AppendHeader("content-disposition", "attachment; filename=\"" + fn + "\"");
            Response.Flush();
            Response.WriteFile(fullFileName);
        }


        private static string ToHexString(string s)
        {
            UTF8Encoding enc = new UTF8Encoding();
            StringBuilder sb = new StringBuilder();
            byte[] bytes = enc.GetBytes(s);
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each UTF-8 byte becomes "%" plus unpadded lowercase hex, so "é" gives "%c3%a9"
                // and byte 10 gives "%a".
                sb.AppendFormat("%{0}", Convert.ToString(bytes[i], 16));
            }
            return sb.ToString();
        }

        private string ToBase64String(string text)
        {
            return Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(text));
        }

        private string FromBase64String(string text)
        {
            // Uses Encoding.Default, the same encoding as ToBase64String, so decoded bytes are
            // read with the code page the encoder wrote them with.
            return System.Text.Encoding.Default.GetString(Convert.FromBase64String(text));
        }
    }
}
