/*
 * Takes a file a chat visitor uploads and posts it into that chat. The chat is resolved lazily
 * from the "chatid" query string through ChatID and then TheChat, and is cached for the request.
 * The click handler checks that the caller belongs to the chat and validates the upload, turning
 * each rejection into a public system message rather than an error. It then stages the file in the
 * temp directory and copies it into attachment storage while computing a CRC, reusing an earlier
 * file of the same chat with that CRC. Finally it records the attachment and posts a public and a
 * team-only message linking to it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using System.IO;
using EvbeDex.Common.Text;

namespace BridaNix.MRS.Chat
{
    public class frmClientAttachment : CustomPage
    {
        protected HtmlHead head1;
        protected EvbeDex.Web.Controls.ActionlessForm form1;
        protected FileUpload FileUpload1;
        protected BridaNix.MRS.Main.WebParts.PortalButton btnUpload;

        protected override void OnInit(EventArgs e)
        {
            // Attached in OnInit, before base.OnInit, so the handler is in place before postback
            // events are raised.
            btnUpload.Click += new EventHandler(btnUpload_Click);
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            BrandEntity brand = BrandEntity.Cache.GetCurrentBrandFromContext(this.Context);
            if (brand != null)
            {
                string mainColor = brand.PortalColor;
            }
            EvbeDex.Web.HttpHandlers.CommonCssHandler.RegisterCommonCssFile(this.Page, "Portal/");
        }

        protected void btnUpload_Click(object sender, EventArgs e)
        {
            // Every message below needs TheChat, so nothing is posted when the query has no chatid
            // or no chat was loaded for it.
            if (TheChat == null || ChatID == null)
                return;

            // Only the chat's own visitor may send into it: its portal user, or the session that holds its guid.
            Guid chatGuid;
            bool isChatOwner = UserHelper.PortalUser.UserData != null && UserHelper.PortalUser.UserID == TheChat.CustomerUserID;
            // The session key is the chat guid in "n" format (32 hex digits, no hyphens); if
            // ChatGuid does not parse, only the portal-user check can let the caller through.
            bool hasChatGuid = Guid.TryParse(TheChat.ChatGuid, out chatGuid) && Session[chatGuid.ToString("n")] != null;
            if (!isChatOwner && !hasChatGuid)
                return;

            #region Invalid Attachment
            // Each rejection below saves a system message into the chat, passing TheChat.UserID to
            // Save, and stores no file.
            if (FileUpload1.HasFile == false)
            {
                ChatMessageEntity invalidAttachment = new ChatMessageEntity()
                {
                    ChatID = TheChat.ChatID,
                    ChatSenderType = (int)ChatSenderType.System,
                    DateSubmittedUTC = DateTime.UtcNow,
                    IsHTML = true,
                    TextSubmitted = GlobalStrings.FileUploadNoFile,
                    UserID = 0,
                    ViewRestriction = BridaNix.Data.HelperClasses.ChatViewRestriction.Public
                };
                invalidAttachment.Save(TheChat.UserID);
                return;
            }

            // A file that is present but empty gets the same no-file message as a missing one.
            if (FileUpload1.PostedFile.ContentLength == 0)
            {
                ChatMessageEntity invalidAttachment = new ChatMessageEntity()
                {
                    ChatID = TheChat.ChatID,
                    ChatSenderType = (int)ChatSenderType.System,
                    DateSubmittedUTC = DateTime.UtcNow,
                    IsHTML = true,
                    TextSubmitted = GlobalStrings.FileUploadNoFile,
                    UserID = 0,
                    ViewRestriction = BridaNix.Data.HelperClasses.ChatViewRestriction.Public
                };
                invalidAttachment.Save(TheChat.UserID);
                return;
            }

            // CheckAttachment returns true when attachments are disabled, so extension filtering
            // applies only when they are allowed.
            if (CheckAttachment(FileUpload1) == false)
            {
                ChatMessageEntity invalidAttachment = new ChatMessageEntity()
                {
                    ChatID = TheChat.ChatID,
                    ChatSenderType = (int)ChatSenderType.System,
                    DateSubmittedUTC = DateTime.UtcNow,
                    IsHTML = true,
                    TextSubmitted = GlobalStrings.FileTypeInvalid,
                    UserID = 0,
                    ViewRestriction = BridaNix.Data.HelperClasses.ChatViewRestriction.Public
                };
                invalidAttachment.Save(TheChat.UserID);
                return;
            }
            #endregion

            UserEntity TheUser = (UserEntity.Cache.Get(TheChat.UserID));
            // A ChatID of 0, a chat UserID with no cached user, or a user that is a queue all
            // yield FileInvalidRecipient.
            if (TheChat.ChatID == 0 || TheUser == null || TheUser.IsQueue)
            {
                ChatMessageEntity attachmentWithInvalidRecipient = new ChatMessageEntity()
                {
                    ChatID = TheChat.ChatID,
                    ChatSenderType = (int)ChatSenderType.System,
                    DateSubmittedUTC = DateTime.UtcNow,
                    IsHTML = true,
                    TextSubmitted = GlobalStrings.FileInvalidRecipient,
                    UserID = 0,
                    ViewRestriction = BridaNix.Data.HelperClasses.ChatViewRestriction.Public
                };
                attachmentWithInvalidRecipient.Save(TheChat.UserID);
                return;
            }

            string tempName = string.Empty;
            try
            {
                // Path.GetFileName drops any client directory part before FixFilename is applied.
                string fileName = BridaNix.HelperClasses.BusinessLogic.AttachmentHelper.FixFilename(Path.GetFileName(FileUpload1.PostedFile.FileName));
                // A random name that keeps the extension, e.g. "att_" + 32 hex digits + ".pdf", so
                // concurrent uploads of the same file name do not collide in the temp directory.
                tempName = Path.Combine(GlobalSettings.DynamicSiteInfo.TempDirectory, "att_" + Guid.NewGuid().ToString("n") + Path.GetExtension(fileName));

                FileUpload1.PostedFile.SaveAs(tempName);
                string fileNameOnDisk = AttachmentStore.GetUniqueChatFilename(ChatID.Value, fileName);
                string newName = AttachmentStore.PhysicalPathForFile(fileNameOnDisk);
                // CrcFileCopy returns 0 when the copy fails.
                uint crc = CrcFileCopy(tempName, newName);

                // If an attachment of this chat already has the same CRC, the fresh copy is
                // deleted and the new record points at the existing file; the zero guard keeps a
                // failed copy from matching rows stored with CRC 0.
                if (crc != 0)
                {
                    foreach (ChatAttachmentEntity attachment in ChatAttachmentEntity.GetByChatID(ChatID.Value))
                    {
                        if (attachment.CRC == crc)
                        {
                            File.Delete(newName);
                            fileNameOnDisk = attachment.FileNameOnDisk;
                            break;
                        }
                    }
                }

                // The record is owned by the chat's customer, and IsOutgoing false marks it as
                // coming from the visitor; Length is taken from the posted file, not from the
                // copy.
                ChatAttachmentEntity attachmentInfo = new ChatAttachmentEntity()
                {
                    FileNameOriginal = fileName,
                    FileNameOnDisk = fileNameOnDisk,
                    ChatID = ChatID.Value,
                    CRC = crc,
                    UserID = TheChat.CustomerUserID,
                    Length = FileUpload1.PostedFile.ContentLength,
                    CreationDateUTC = DateTime.UtcNow,
                    IsOutgoing = false,
                };
                // Saved before the messages, whose links read attachmentInfo.ChatAttachmentID.
                attachmentInfo.Save();

                // FileSent gets the original file name, the chat user's display name and a link
                // built from the attachment id and chat guid; it is visible to everyone in the
                // chat.
                ChatMessageEntity sentMessage = new ChatMessageEntity()
                {
                    ChatID = TheChat.ChatID,
                    ChatSenderType = (int)ChatSenderType.System,
                    DateSubmittedUTC = DateTime.UtcNow,
                    IsHTML = true,
                    TextSubmitted = string.Format(GlobalStrings.FileSent, attachmentInfo.FileNameOriginal, TheUser.DisplayNameForChat, EvbeDex.Web.WebPath.VirtualAppPath + "Chat/frmAttachment.aspx?attid=" + attachmentInfo.ChatAttachmentID + "&InfoGuid=" + TheChat.ChatGuid),
                    UserID = 0,
                    ViewRestriction = BridaNix.Data.HelperClasses.ChatViewRestriction.Public
                };
                sentMessage.Save(TheChat.UserID);

                // FileReceived uses the customer's display name instead and is restricted to the
                // team.
                ChatMessageEntity receivedMessage = new ChatMessageEntity()
                {
                    ChatID = TheChat.ChatID,
                    ChatSenderType = (int)ChatSenderType.System,
                    DateSubmittedUTC = DateTime.UtcNow,
                    IsHTML = true,
                    TextSubmitted = string.Format(GlobalStrings.FileReceived, attachmentInfo.FileNameOriginal, TheChat.CustomerDisplayName, EvbeDex.Web.WebPath.VirtualAppPath + "Chat/frmAttachment.aspx?attid=" + attachmentInfo.ChatAttachmentID + "&InfoGuid=" + TheChat.ChatGuid),
                    UserID = 0,
                    ViewRestriction = BridaNix.Data.HelperClasses.ChatViewRestriction.Team,
                };
                receivedMessage.Save(TheChat.UserID);
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to upload live chat file", true, false, null);
                // tempName is still empty if the failure happened before the temp path was built;
                // errors while deleting it are ignored so the reported exception is the one that
                // matters.
                if (tempName.Length > 0)
                {
                    try
                    {
                        File.Delete(tempName);
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// This method copies the information from one file to another and computes the CRC as it does this.
        /// </summary>
        /// <param name="srcFile">The full path and file name of the source file.</param>
        /// <param name="destFile">The full path and file name of the destination file.</param>
        /// <returns>The CRC value from the file copy or zero if there was a problem.</returns>
        private static uint CrcFileCopy(string srcFile, string destFile)
        {
            uint crcValue = 0;
            FileStream fileIn = null;
            CrcStream crcOut = null;

            try
            {
                // FileMode.Create overwrites any existing destination file.
                fileIn = new FileStream(destFile, FileMode.Create);
                // Bytes written through the CrcStream reach fileIn, and its WriteCrc is read once
                // the copy is done.
                crcOut = new CrcStream(fileIn);
                byte[] buffer = new byte[1024];
                using (BinaryReader reader = new BinaryReader(new FileStream(srcFile, FileMode.Open)))
                {
                    // Copies in 1024-byte chunks until Read returns 0 at end of file.
                    int bytesRead = reader.Read(buffer, 0, buffer.Length);
                    while (bytesRead > 0)
                    {
                        crcOut.Write(buffer, 0, bytesRead);
                        bytesRead = reader.Read(buffer, 0, buffer.Length);
                    }
                }
                crcValue = crcOut.WriteCrc;
            }
            catch (Exception oEx)
            {
                // On failure crcValue stays 0, which callers treat as no CRC.
                ProblemHandler.ReportProblem(oEx, "Failed to save an attachment", true, true, null);
            }
            finally
            {
                // The wrapping CrcStream is closed before the underlying file stream.
                if (crcOut != null)
                    crcOut.Close();
                if (fileIn != null)
                    fileIn.Close();
            }

            return crcValue;
        }

        public ChatEntity TheChat
        {
            get
            {
                // Only a non-null result is cached, so when no chat is loaded each access queries
                // again.
                if (_TheChat != null)
                    return _TheChat;

                if (ChatID != null)
                    return _TheChat = ChatEntity.Get(ChatID.Value);

                return null;
            }
        }
        ChatEntity _TheChat;

        public int? ChatID
        {
            get
            {
                // Re-read from the query string on each access; null when the request has no
                // usable chatid value.
                return Request.QueryInt("chatid");
            }
        }

        /// <summary>
        /// Returns true when there is no file or chat attachments are disabled; otherwise true only
        /// if the extension matches an entry in the portal's allowed-types list.
        /// </summary>
        public static bool CheckAttachment(FileUpload uploadControl)
        {
            if (uploadControl.HasFile && GlobalVariables.Chats_AllowAttachments.Value)
            {
                string ext = System.IO.Path.GetExtension(uploadControl.FileName);
                // ".PDF" becomes "PDF"; a name with no extension gives an empty string, which
                // matches only the wildcard entries.
                if (ext.StartsWith(".") && ext.Length > 1)
                    ext = ext.Substring(1);
                bool isOK = false;

                // The list may be separated by line breaks, commas or semicolons, and empty
                // entries are dropped.
                string[] extensions = GlobalVariables.AllowedAttachmentTypesInPortal.Value.Split(new string[] { "\r\n", ",", ";" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string extension in extensions)
                {
                    // An entry matches as "*" or "*.*", or as the bare, dotted or "*."-prefixed
                    // extension; for "report.pdf", the entries "pdf", ".pdf" and "*.pdf" all
                    // match.
                    if (extension.Trim().EqualsInvariant("*")
                        || extension.Trim().EqualsInvariant("*.*")
                        || ext.EqualsInvariant(extension.Trim())
                        || ("." + ext).EqualsInvariant(extension.Trim())
                        || ("*." + ext).EqualsInvariant(extension.Trim()))
                    {
                        isOK = true;
                        break;
                    }
                }
                return isOK;
            }
            else
            {
                return true;
            }
        }

    }
}
