using System;
using System.Web.UI;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using System.IO;
using static BridaNix.Data.Strings.Tickets;
using EvbeDex.Common;
using System.Web;
using System.Text;

namespace BridaNix.MRS.Tickets {
    /// <summary>
    /// Handles the winform for reading an attachment
    /// </summary>
    public class frmAttachment : Page {
        protected override void OnInit(EventArgs e) {
            EnableViewState = false;
            base.OnInit(e);
        }

        #region Page Load
        /// <summary>
        /// When loading initial page data, find the attachment
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            int? attID = Request.QueryInt("attid");

            // find the attachment ID
            if(attID.HasValue)
                WriteAttachment(attID.Value);
        }
        #endregion

        #region Table Helper Methods
        /// <summary>
        /// Writes out the ticket attachment to a file
        /// </summary>
        private void WriteAttachment(int attid) {
            string fileReader = (string)Session["Att" + attid];

            // only let customers with correct session view the attachment
            if(UserHelper.ManagementUser.UserData == null && UserHelper.PortalUser.UserData == null) {
                if(fileReader == null || fileReader != "1") {
                    Response.Write(GetMissingFileMessage(attid.ToString(), null));
                    return;
                }
            }

            // try to send the file
            try {
                TicketAttachmentEntity attachment = TicketAttachmentEntity.GetByTicketAttachmentID(attid);
                TicketEntity ticket = TicketEntity.GetByTicketID(attachment.TicketID);

                // If the management user isn't logged in, and the viewer IS logged in, and doesn't own the ticket
                // deny them permission to view the attachment
                if(UserHelper.ManagementUser.UserData == null && UserHelper.PortalUser.UserData != null && UserHelper.PortalUser.UserID != ticket.UserID_Customer) {
                    // not their ticket
                    if(fileReader == null || fileReader != "1") {
                        Response.Write(GetMissingFileMessage(attid.ToString(), null));
                        return;
                    }
                }
                string path = AttachmentStore.GetFullPhysicalPathCurrent(attachment);
                if(File.Exists(path)) {
                    SendFile(path, attachment.FileNameOriginal);
                } else {
                    Response.Write(GetMissingFileMessage(HttpUtility.HtmlEncode(attachment.FileNameOriginal), null));
                }
            } catch(Exception) {
                Response.Write(GetMissingFileMessage(attid.ToString(), null));
            }
        }

        /// <summary>
        /// message to write to browser when the file is missing
        /// </summary>
        /// <param name="attID"></param>
        /// <param name="fullName"></param>
        /// <returns></returns>
        private static string GetMissingFileMessage(string attID, string fullName) {
            string msg = string.Format(global::BridaNix.Data.Strings.Tickets.frmAttachment.MissingFile, attID);
            if(!string.IsNullOrEmpty(fullName))
                return string.Format("{0}<br />{1}", msg, fullName);
            return msg;
        }

        /// <summary>
        /// Sends the file to the client
        /// </summary>
        /// <param name="fullFileName">the full path on disk</param>
        /// <param name="friendlyName">The name that will be given to the file</param>
        private void SendFile(string fullFileName, string friendlyName) {
            Response.BufferOutput = false;
            Response.Clear();
            Response.ContentType = "application/octet-stream";

            var strippedFriendlyName = Path.GetFileName(friendlyName);
            if(Request.UserAgent.ContainsInvariantSafe("MSIE")) {
                strippedFriendlyName = HttpUtility.UrlEncode(strippedFriendlyName, Encoding.UTF8);
            }
            
            Response.AppendHeader("content-disposition", "attachment; filename=\"" + strippedFriendlyName + "\"");
            
            Response.Flush();
            Response.WriteFile(fullFileName);
        }

        private static string ToHexString(string s) {
            // utf8 encoding
            var utf8 = new UTF8Encoding();
            var sb = new StringBuilder();

            // get utf8 encoded bytes
            var encodedBytes = utf8.GetBytes(s);

            // convert bytes to hex string
            for(var i = 0; i < encodedBytes.Length; i++) {
                // format each hex character that represents the byte value
                // using a percentage format string
                sb.AppendFormat("%{0}", Convert.ToString(encodedBytes[i], 16));
            }

            return sb.ToString();
        }
        #endregion
    }
}
