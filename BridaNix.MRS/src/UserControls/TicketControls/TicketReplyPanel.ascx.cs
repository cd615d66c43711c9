/*
 * Lets an agent write an email reply on an existing ticket, or open a new ticket whose first
 * message is either sent to the customer or recorded as received from them. Page_Load registers
 * client scripts on every request. On the first load it also fills the group and agent drop-downs
 * and pre-fills recipients and subject from the ticket handed over through Initialize. Uploaded
 * files are saved to a temp directory and tracked in lstUploaded, where each item's text is the
 * original name and its value is the temp path. On submit the host page calls either
 * CreateAndSend, or Create followed by Send. Both go through CreateReply, which stores the body
 * and copies attachments, and then either forward the ticket to the agent or build a MIME message
 * and write it as an .eml file into the outgoing spool directory.
 */
namespace BridaNix.MRS.UserControls.TicketControls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    using Abderaware.Net.Mime;

    using EvbeDex.Common;
    using EvbeDex.Common.Text;
    using EvbeDex.Web;

    using BridaNix.Business.Tickets;
    using BridaNix.Data;
    using BridaNix.Data.Caching;
    using BridaNix.Data.Utilities;
    using BridaNix.HelperClasses;
    using BridaNix.HelperClasses.BusinessLogic;
    using BridaNix.HelperClasses.Email;
    using BridaNix.HelperClasses.Signatures;
    using BridaNix.HelperClasses.Translation;
    using BridaNix.MRS.HelperClasses;
    using BridaNix.MRS.HelperClasses.HTTPHandlers;

    /// <summary>
    /// TheTicket, IsNewTicket, Mode and TicketUniqueID are plain fields, so they start over on
    /// every request. They hold the ticket only after the host calls Initialize in that request.
    /// Only the plain-text signature is kept in view state, through CurrentPlainTextSignature.
    /// </summary>
    public class TicketReplyPanel : UserControl
    {
        /// <summary>
        /// Signature of the DepartmentSelected event. TransferToList_SelectedIndexChanged raises it
        /// with no arguments once the agent list and signature have been rebuilt for the newly
        /// chosen group.
        /// </summary>
        public delegate void DepartmentSelectedDlg();

        /// <summary>
        /// With ReplyAll, InitializeValues builds To and CC from a message the customer sent. With
        /// Reply, only the ticket's customer address goes into To.
        /// </summary>
        public enum ReplyMode
        {
            Reply,
            ReplyAll
        }

        /// <summary>
        /// Number of rows ShowFiles last bound to the attachment repeater in this request, exposed
        /// as AttachedFileCount. It stays 0 on any request where ShowFiles does not run.
        /// </summary>
        private int _FileCount = 0;

        /// <summary>
        /// Control that OnPreRender tries to focus on the client. OnInit sets it to EmailAddress
        /// and SetReplyContent replaces it with the active editor.
        /// </summary>
        protected Control ToFocus = null;
        /// <summary>
        /// Starts true and is set by Initialize from whether the ticket is null. Create and
        /// CreateAndSend use it to choose between building a new ticket and updating TheTicket.
        /// </summary>
        private bool _isNewTicket = true;
        /// <summary>
        /// Ticket being replied to. It is null for a new ticket until Create or CreateAndSend
        /// assigns the one they build. After that, CreateReply and the message saves replace it
        /// with the instance handed back through their ref and out parameters.
        /// </summary>
        private TicketEntity TheTicket;
        /// <summary>
        /// Read by InitializeValues, which runs on the first load and again from SetMode.
        /// </summary>
        public ReplyMode Mode { get; set; }

        protected UpdatePanel UpdatePanel5;
        protected Label lblCustomerEmail;
        protected TextBox EmailAddress;
        protected HtmlTableRow trCcAddresses;
        protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
        protected TextBox txtCC;
        protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel4;
        protected TextBox txtBcc;
        protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;
        protected TextBox txtSubject;
        protected HtmlTableRow trAssignmentSelection;
        protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel3;
        protected UpdatePanel UP1;
        protected DropDownList TransferToList;
        protected DropDownList TransferToAgentList;
        protected CheckBox chkIncomingTicket;
        protected EvbeDex.Web.Controls.GlobalizedLabel AttachmentsLabel;
        protected FileUpload FileUpload1;
        protected EvbeDex.Web.Controls.ButtonBarIcon UploadButton;
        protected HtmlTableRow trAttachmentsArea;
        protected Repeater rpAttachments;
        protected UpdatePanel PlainTextUpdatePanel;
        protected TextBox txtBodyPlain;
        protected Telerik.Web.UI.RadEditor RadText;
        protected ListBox lstUploaded;

        /// <summary>
        /// Gets or sets the current plain text signature, using the TicketReplyPanel_CurrentPlainTextSignature view state variable.
        /// </summary>
        /// <value>The current plain text signature.</value>
        protected string CurrentPlainTextSignature
        {
            get
            {
                // A missing entry is stored as an empty string, so callers never see null and
                // ProcessSignature can call Replace on the value directly.
                if (this.ViewState["TicketReplyPanel_CurrentPlainTextSignature"] == null)
                {
                    this.ViewState["TicketReplyPanel_CurrentPlainTextSignature"] = string.Empty;
                }

                return (string)this.ViewState["TicketReplyPanel_CurrentPlainTextSignature"];
            }

            set { this.ViewState["TicketReplyPanel_CurrentPlainTextSignature"] = value; }
        }

        /// <summary>
        /// Performed prior to rendering the control
        /// </summary>
        /// <param name="e"> OnPreRender event arguments </param>
        protected override void OnPreRender(EventArgs e)
        {
            // Perform the default implementation
            base.OnPreRender(e);

            // If FocusedControl was set, set the cursor position appropriately
            if (ToFocus != null)
            {
                // The type comparison is exact, so only a RadComboBox gets a script, targeting the
                // inner element whose id is its client id plus "_Input". The registered script
                // only declares InitialFocus and does not call it. The EmailAddress text box and
                // the two editors produce no script here.
                if (ToFocus.GetType() == typeof(Telerik.Web.UI.RadComboBox))
                    ScriptManager.RegisterStartupScript(Page, GetType(), "Focus", "function InitialFocus() { document.getElementById('" + ToFocus.ClientID + "_Input').focus(); }", true);
            }
        }

        #region Properties

        /// <summary>
        /// True when the message is being recorded as coming from the customer. In that case Send
        /// and CreateAndSend forward the ticket to the agent instead of emailing, and CreateReply
        /// stores the reply with ToCustomer false.
        /// </summary>
        public bool IsIncoming
        {
            get { return chkIncomingTicket.Checked; }
        }

        /// <summary>
        /// Normalises the trimmed To box through MailHelper.FormatEmailAddresses. Create compares
        /// this value with the ticket's formatted customer address to decide whether the ticket
        /// must be saved again.
        /// </summary>
        public string ToAddresses
        {
            get { return MailHelper.FormatEmailAddresses(EmailAddress.Text.Trim()); }
        }

        /// <summary>
        /// Same normalisation for the CC box. The result is trimmed again when it is stored on the
        /// message and used in SendMessage.
        /// </summary>
        public string CcAddresses
        {
            get { return MailHelper.FormatEmailAddresses(txtCC.Text.Trim()); }
        }

        /// <summary>
        /// Same normalisation for the BCC box. SendMessage then adds quality-control addresses to
        /// it.
        /// </summary>
        public string BccAddresses
        {
            get { return MailHelper.FormatEmailAddresses(txtBcc.Text.Trim()); }
        }

        #endregion

        #region FillMessageBody

        /// <summary>
        /// Pre-fills the editor with the signature and, when messages are given, with a quoted
        /// history built by MessageTools. The HTML path is taken when UseNiceBox is on and the
        /// plain path otherwise. If messages is null or empty, both editors get only the signature
        /// and CurrentPlainTextSignature is recorded so that ProcessSignature can swap it later.
        /// The quoting paths leave CurrentPlainTextSignature unchanged.
        /// </summary>
        public void SetReplyContent(List<TicketMessageEntity> messages)
        {
            var messageHtml = string.Empty;
            
            var signature = this.GetSignature(false);
            var signatureDivHtml = string.Format("<br /><br /><div id=\"TicketSignature\">{0}</div>", signature);
            // The plain form is the HTML signature run through HtmlToPlainText by GetSignature, so
            // it costs a second signature lookup.
            var signaturePlainHtml = this.GetSignature(true);

            // Reply is not a forward or anything weird, just a normal reply ... use the nice box style and quote the previous email
            if (messages != null && messages.Count > 0)
            {
                if (Global.Settings.UseNiceBox)
                {
                    // Clears both the editor and the local string, so ReplaceReplyMessageHtml
                    // starts from empty content and its result is the quote alone.
                    messageHtml = RadText.Content = string.Empty;
                    
                    messageHtml = MessageTools.ReplaceReplyMessageHtml(RadText.Content, messages);

                    // Does the editor content already contain the signature?
                    bool addSignature = false;
                    if (signature.Length > 0)
                    {
                        int siglocation = messageHtml.IndexOfInvariant(signature);
                        // The signature counts as already present only if it appears before the
                        // first separator. For example, a match at 400 with the separator at 120
                        // is inside the quoted history, so a fresh signature is still added. If
                        // the separator is missing, IndexOf gives -1 and any match is after it, so
                        // the signature is added too.
                        if (siglocation == -1 || siglocation > messageHtml.IndexOfInvariant(TicketMessageEntity.Separator))
                            addSignature = true;
                    }

                    // The final content is two line breaks, the TicketSignature div, then the
                    // quoted history, which puts the signature above the quote.
                    var sb = new StringBuilder();
                    if (addSignature)
                        sb.Append(signatureDivHtml);

                    sb.Append(messageHtml);
                    RadText.Content = sb.ToString();
                    ToFocus = RadText;
                }
                else
                {
                    txtBodyPlain.Text = string.Empty;
                    txtBodyPlain.Text = MessageTools.ReplaceReplyMessagePlainText(txtBodyPlain.Text, messages);

                    // Does the editor content already contain the signature?
                    if (signaturePlainHtml.Length > 0)
                    {
                        int siglocation = txtBodyPlain.Text.IndexOfInvariant(signaturePlainHtml);
                        if (siglocation == -1 || siglocation > txtBodyPlain.Text.IndexOfInvariant(TicketMessageEntity.Separator))
                        {
                            // The plain body becomes a space, two CRLFs, the plain signature and
                            // then the quote, mirroring the HTML order.
                            txtBodyPlain.Text = " " + "\r\n" + "\r\n" + signaturePlainHtml + txtBodyPlain.Text;
                        }
                    }

                    ToFocus = txtBodyPlain;
                }
            }
            else
            {
                // With no history, both editors are set whatever UseNiceBox says; InitTextBox
                // decides which one the agent sees.
                RadText.Content = string.Format("<br /><br /><div id=\"TicketSignature\">{0}</div>", signature);
                txtBodyPlain.Text = "\n\n\n" + signaturePlainHtml;
                this.CurrentPlainTextSignature = signaturePlainHtml;
            }
        }

        /// <summary>
        /// Gets a signature for the ticket, The plainText param flags whether it's plain text (TRUE) or HTML (FALSE)
        /// </summary>
        /// <param name="plainText">flags whether it's plain text or HTML</param>
        /// <returns>a string containing the signature for the current context, in either plain text or HTML</returns>
        private string GetSignature(bool plainText)
        {
            // Looks up the signature on every call. When a ticket exists, its brand, department,
            // group and the current agent form the context. Without a ticket only the agent is
            // known, and the group later chosen in TransferToList is applied by ProcessSignature
            // instead.
            int userId = UserHelper.ManagementUser.UserID;

            SignatureContext context;
            if (this.TheTicket == null)
            {
                context = new SignatureContext(null, null, null, userId);
            }
            else
            {
                // Find the signature with the proper context
                // Always do the search because the signatures may have been changed after this UI was loaded
                var groupID = this.TheTicket.GroupID;
                var departmentID = this.TheTicket.DepartmentID;
                // The ticket's department has to be in DepartmentCache, because its BrandID is
                // read without a null check.
                var department = DepartmentCache.Get(departmentID);
                var brandID = department.BrandID;

                context = new SignatureContext(brandID, departmentID, groupID, userId);
            }

            var signature = SignatureFactory.ProcessSignature(context);

            if (plainText)
            {
                // The plain form comes from converting the processed HTML signature, so the HTML
                // signature is the single source for both forms.
                return EvbeDex.Web.HtmlConverter.HtmlToPlainText(signature);
            }

            return signature;
        }
        #endregion FillMessageBody

        #region UI General

        /// <summary>
        /// Runs before Page_Load, so the repeater's remove handler is attached before postback
        /// events are raised. EmailAddress is only the default focus target, which SetReplyContent
        /// may replace.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            ToFocus = EmailAddress;
            rpAttachments.ItemCommand += new RepeaterCommandEventHandler(rpAttachments_ItemCommand_1);
            base.OnInit(e);
        }

        /// <summary>
        /// Client script blocks and editor setup are repeated on every request. Filling the lists
        /// and pre-filling the fields only happens on the first load, so on postbacks the agent's
        /// edits are kept.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            SetScripts();
            ShowReplyPane();
            SetupControls();

            if (!IsPostBack)
            {
                ShowAndHideInterfaceElements();
                InitTextBox();
                LoadGroups();
                InitializeValues();
                // Must come after LoadGroups, because SetAgentList builds the agent list from the
                // group LoadGroups pre-selected from the groupid query value. The agentid value
                // must be empty or an integer, or Convert.ToInt32 throws.
                SetAgentList(Request.QueryString["agentid"] ?? "");
            }
        }

        /// <summary>
        /// Sets up the client scripts
        /// </summary>
        private void SetScripts()
        {
            // Defines the client function DoPasteInternal(txt), which puts txt in front of the
            // visible editor's content. The RadEditor client object is found with $find and the
            // plain box with getElementById, and any client error is swallowed by the empty catch.
            StringBuilder script = new StringBuilder();
            script.AppendLine("function DoPasteInternal(txt) {");
            script.AppendLine("  try {");
            if (Global.Settings.UseNiceBox)
            {
                script.AppendLine("    var editor = $find(\"" + this.RadTextClientID + "\");");
                script.AppendLine("    if (editor != null) editor.set_html(txt+editor.get_html());");
            }
            else
            {
                script.AppendLine("    var editor = document.getElementById(\"" + txtBodyPlain.ClientID + "\");");
                script.AppendLine("    if (editor != null) editor.value = txt+editor.value;");
            }

            script.AppendLine("  } catch (err) { }");
            script.AppendLine("}");
            // Registered under a fixed type and key, so the page emits the block once no matter
            // how often this runs in a request.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "DoPasteInternal", script.ToString(), true);
        }

        /// <summary>
        /// Saves the chosen file, then rebuilds the attachment display. ShowFiles runs even when
        /// the upload was skipped as a duplicate or failed.
        /// </summary>
        protected void UploadButton_Click(object sender, EventArgs e)
        {
            UploadAttachment();
            ShowFiles();
        }

        /// <summary>
        /// Checks To, then CC, then BCC, and returns false at the first entry that parses to null,
        /// has no address, or is a department POP mailbox address. Addresses are lower-cased before
        /// the POP check. Empty boxes yield no addresses and pass.
        /// </summary>
        public bool ValidateRecipients()
        {
            foreach (EmailAddress em in EmailParser.GetEmailAddressesFromString(EmailAddress.Text.Trim()))
            {
                if (em == null || em.Address == null)
                {
                    return false;
                }

                string address = em.Address.ToLowerInvariant();
                if (address.IsNullOrEmpty() || TicketHandling.IsADepartmentPOPEmail(address))
                {
                    return false;
                }
            }

            // The CC box gets the same checks as To.
            foreach (EmailAddress em in EmailParser.GetEmailAddressesFromString(txtCC.Text.Trim()))
            {
                if (em == null || em.Address == null)
                {
                    return false;
                }

                string address = em.Address.ToLowerInvariant();
                if (address.IsNullOrEmpty() || TicketHandling.IsADepartmentPOPEmail(address))
                {
                    return false;
                }
            }

            // The BCC box gets the same checks. Note that SendMessage adds quality-control BCC
            // addresses later, and those never pass through this check.
            foreach (EmailAddress em in EmailParser.GetEmailAddressesFromString(txtBcc.Text.Trim()))
            {
                if (em == null || em.Address == null)
                {
                    return false;
                }

                string address = em.Address.ToLowerInvariant();
                if (address.IsNullOrEmpty() || TicketHandling.IsADepartmentPOPEmail(address))
                {
                    return false;
                }
            }

            return true;
        }

        public void UploadAttachment()
        {
            string tempFile = string.Empty;

            try
            {
                // Empty uploads are ignored, as is a post back without the file (a partial one, or
                // a Send with no file chosen). Files are saved under a GUID name in the temp
                // directory so that identical original names cannot collide on disk.
                if (!FileUpload1.HasFile)
                {
                    return;
                }
                string origFilename = Path.GetFileName(FileUpload1.PostedFile.FileName);
                // Only the extension of the original name survives on disk. For example,
                // "report.pdf" becomes att_ followed by 32 hex digits and ".pdf" in the temp
                // directory, while the original name is kept as the list item text.
                tempFile = Path.Combine(GlobalSettings.DynamicSiteInfo.TempDirectory, "att_" + Guid.NewGuid().ToString("n") + Path.GetExtension(origFilename));

                bool fileExistsInList = false;
                // A file whose name equals an already listed name under EqualsInvariant is skipped
                // without a message. Two different files with the same name therefore cannot both
                // be attached.
                foreach (ListItem item in lstUploaded.Items)
                {
                    if (item.Text.EqualsInvariant(origFilename))
                    {
                        fileExistsInList = true;
                    }
                }

                if (fileExistsInList)
                {
                    return;
                }

                // CreateDirectory does nothing when the directory already exists, so it is safe to
                // call on every upload.
                Directory.CreateDirectory(GlobalSettings.DynamicSiteInfo.TempDirectory);
                FileUpload1.PostedFile.SaveAs(tempFile);
                // The value holds the temp path and the text holds the original name.
                // GetAttachments, ShowFiles and the remove command all rely on this pairing.
                lstUploaded.Items.Add(new ListItem(origFilename, tempFile));
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to upload attachment", true, false);
                // tempFile is only non-empty once the path has been built, so a failure during or
                // after SaveAs deletes the partial file. Errors from the delete itself are
                // ignored.
                if (tempFile.Length > 0)
                {
                    try
                    {
                        File.Delete(tempFile);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Maps the selected group id to that group's department. The placeholder item has an empty
        /// value, which fails TryParse and yields null. A parsed id is expected to exist in
        /// GroupCache.
        /// </summary>
        public DepartmentEntity SelectedDepartment
        {
            get
            {
                int groupID;
                if (!int.TryParse(TransferToList.SelectedValue, out groupID))
                {
                    return null;
                }

                GroupEntity group = GroupCache.Get(groupID);
                return DepartmentCache.Get(group.DepartmentID);
            }
        }

        /// <summary>
        /// Wraps each listed upload as an AttachmentItem of temp path and original name. The third
        /// argument, which CreateReply stores as the attachment Length and uses for duplicate
        /// matching, is always 0 here.
        /// </summary>
        private List<AttachmentItem> GetAttachments()
        {
            List<AttachmentItem> files = new List<AttachmentItem>();

            foreach (ListItem li in lstUploaded.Items)
            {
                files.Add(new AttachmentItem(li.Value, li.Text, 0));
            }

            return files;
        }

        /// <summary>
        /// Request[name] searches the query string, form, cookies and server variables. Missing or
        /// non-numeric values give 0, which the callers treat as not set.
        /// </summary>
        public int GetQueryInt(string name)
        {
            int val;
            if (!int.TryParse(Request[name], out val))
            {
                return 0;
            }

            return val;
        }

        /// <summary>
        /// Gets the messages that should be shown
        /// </summary>
        /// <returns></returns>
        private List<TicketMessageEntity> GetMessages()
        {
            // A RespondToReplyID narrows the history to that single message, but only if it
            // belongs to TheTicket. If the id is absent, unknown, or belongs to another ticket,
            // all of the ticket's messages are loaded. Returns null when there is no ticket and no
            // usable reply id.
            List<TicketMessageEntity> messages = null;
            if (GetQueryInt("RespondToReplyID") != 0)
            {
                TicketMessageEntity message = TicketMessageEntity.GetByTicketMessageID(GetQueryInt("RespondToReplyID"));
                
                // Make sure this is a message that belongs to this ticket
                if (message != null && message.TicketID == TheTicket.TicketID)
                {
                    messages = new List<TicketMessageEntity> { message };
                }
            }

            if (messages == null && this.TheTicket != null)
            {
                messages = TicketMessageEntity.GetByTicket(this.TheTicket.TicketID, true);
            }
            return messages;
        }

        #endregion

        /// <summary>
        /// Create the ticket for a reply.  This should only call CreateAndAssignTicket if we don't already have a TicketID
        /// By having Create and Send separate, we can put the sending of the message later on (see Message_Reply_NoApprove.aspx.cs)
        /// </summary>
        /// <param name="department">The department where the tickets will be created</param>
        /// <param name="group">The group where the tickets will be created</param>
        public TicketEntity Create(out DepartmentEntity department, out GroupEntity group)
        {
            // Both out values stay null when no group is selected; in that case ResultFailure is
            // set on the host page and null is returned.
            department = null;
            group = null;

            // Create a new ticket if the initial message is being replied to, or a new ticket if a new message is being sent
            if (this.IsNewTicket)
            {
                int dept;
                // The parsed value is a group id, since TransferToList items carry GroupID values;
                // the empty placeholder fails TryParse.
                if (!int.TryParse(TransferToList.SelectedValue, out dept))
                {
                    ((CustomPage)this.Page).ResultFailure = GlobalString("UserControls.TicketControls.TicketReplyPanel_Error.SelectGroup");
                    return null;
                }

                // Get the group
                group = GroupCache.Get(dept);

                // Determine the department of the ticket
                department = DepartmentCache.Get(group.DepartmentID);

                // Determine the best user to which to assign the ticket
                int agentUserID = UserEntity.User_Queue;

                // if we are given a particular agent id to assign ticket to, and it's greater than 0....
                if (TransferToAgentList.SelectedValue.Length > 0)
                    agentUserID = Convert.ToInt32(TransferToAgentList.SelectedValue);

                // Auto assign leaves User_Queue in place. The current agent then takes the ticket
                // if they are active in the group with a positive ticket weight. Otherwise
                // GetBestUser is given the selected group id, and if it returns null the ticket
                // stays with the queue.
                if (agentUserID == UserEntity.User_Queue)
                {
                    UserInGroupEntity theUner = UserInGroupCache.GetByGroupAndUserID(group.GroupID, UserHelper.ManagementUser.UserID);
                    if ((theUner != null) && (theUner.IsActiveForTickets) && (theUner.TicketWeight > 0))
                    {
                        agentUserID = UserHelper.ManagementUser.UserID;
                    }
                    else
                    {
                        UserEntity user = TicketAssignments.GetBestUser(dept);
                        if (user != null)
                        {
                            agentUserID = user.UserID;
                        }
                    }
                }

                // Unlike CreateAndSend, the ticket is built here but not saved and not counted for
                // assignment fairness. The caller saves and counts it before Send runs.
                TheTicket = CreateTicket(group, agentUserID);
            }
            else
            {
                // For an existing ticket, edits to the customer address or subject are written
                // back before the reply is stored. The subject counts as unchanged only if it
                // exactly equals "[number] subject", the form InitializeValues fills in. Any other
                // text has the ticket number removed and is trimmed before being saved as the new
                // subject.
                bool updateTicket = false;
                if (MailHelper.FormatEmailAddresses(this.TheTicket.CustomerEmailAddress) != this.ToAddresses)
                {
                    this.TheTicket.CustomerEmailAddress = this.ToAddresses; 
                    updateTicket = true;
                }

                if (txtSubject.Text != String.Format("[{0}] {1}", TheTicket.TicketNumber, TheTicket.Subject))
                {
                    this.TheTicket.Subject = TicketEntity.RemoveTicketNumberFromSubject(txtSubject.Text).Trim();
                    updateTicket = true;
                }

                if (updateTicket)
                {
                    TheTicket.Save(UserHelper.ManagementUser.UserID);
                }

                // Department and group come from the ticket's own group, not from TransferToList,
                // which InitializeValues hides for existing tickets.
                department = GetDepartmentFromTicket(TheTicket);
                group = GroupCache.Get(TheTicket.GroupID);
            }

            return TheTicket;
        }

        /// <summary>
        /// Send the Email part of the ticket.  This only sends out the email and doesn't call the AddTicket routine
        /// </summary>
        /// <param name="department">The department the email should be sent from</param>
        public void Send(DepartmentEntity department)
        {
            // Expects TheTicket to have an id already. When Create built a new ticket, the caller
            // must save it first, because CreateReply copies ticket.TicketID onto the message and
            // its attachments.
            var attachmentList = this.GetAttachments();

            // Create the new entry in the database
            var message = this.CreateReply(ref TheTicket, department.DisplayName, attachmentList, !chkIncomingTicket.Checked);
            message.CcAddresses = CcAddresses.Trim();
            message.IsFirstMessageOfTicket = IsNewTicket;

            TheTicket.Save(UserHelper.ManagementUser.UserID);
            // The message save hands back a ticket through its out parameter and replaces
            // TheTicket. Marking it unindexed and forwarding it act on that returned instance.
            message.Save(UserHelper.ManagementUser.UserID, BridaNix.Data.HelperClasses.InterfaceUsedTypes.AgentWebInterface, out TheTicket);

            // Set ticket to unindexed to force indexing
            TheTicket.SetToUnindexed();

            // Incoming tickets get forwarded to the agent
            // Outgoing replies get dispatched to the customer
            if (chkIncomingTicket.Checked)
            {
                TicketHandling.SendForwardToAgent(TheTicket);
            }
            else
            {
                // The email reads attachments again from their temp paths, even though CreateReply
                // has already copied them into the attachment store.
                SendMessage(department, message.TicketMessageID, attachmentList);
            }
        }

        /// <summary>
        /// Creates the ticket on the database and then sends the email out
        /// </summary>
        public TicketEntity CreateAndSend(TicketStatusEntity.TicketStatusTypes TicketStatusID)
        {
            // Follows the same steps as Create plus Send. The difference is that a new ticket is
            // saved and counted for assignment fairness immediately through CreateAndAssignTicket,
            // and the ticket is saved with user id 0 before the message save instead of with the
            // current agent's id.
            DepartmentEntity department;
            List<AttachmentItem> attachmentList = GetAttachments();

            // Create the new entry in the database
            if (this.IsNewTicket)
            {
                int dept;
                if (!int.TryParse(TransferToList.SelectedValue, out dept))
                {
                    ((CustomPage)this.Page).ResultFailure = GlobalString("UserControls.TicketControls.TicketReplyPanel_Error.SelectGroup");
                    return null;
                }

                // Get the group
                GroupEntity group = GroupCache.Get(dept);

                // Determine the department of the ticket
                department = DepartmentCache.Get(group.DepartmentID);

                // Determine the best user to which to assign the ticket
                int agentUserID = UserEntity.User_Queue;

                if (TransferToAgentList.SelectedValue.Length > 0) // if we are given someone to assign the ticket to.....
                    agentUserID = Convert.ToInt32(TransferToAgentList.SelectedValue);

                // Same assignment rule as Create: an explicitly chosen agent wins, otherwise the
                // current agent if eligible in the group, otherwise GetBestUser, otherwise the
                // queue.
                if (agentUserID == UserEntity.User_Queue)
                {
                    // let's see if this user can be assigned this ticket under the currently assigned group
                    UserInGroupEntity theUner = UserInGroupCache.GetByGroupAndUserID(group.GroupID, UserHelper.ManagementUser.UserID);
                    if ((theUner != null) && (theUner.IsActiveForTickets) && (theUner.TicketWeight > 0))
                    {
                        agentUserID = UserHelper.ManagementUser.UserID;
                    }
                    else
                    {
                        // Default to the best user...
                        UserEntity user = TicketAssignments.GetBestUser(dept);
                        if (user != null)
                        {
                            agentUserID = user.UserID;
                        }
                    }
                }

                // Saved here, so the ticket has an id before CreateReply links the message and
                // attachments to it.
                TheTicket = CreateAndAssignTicket(group, agentUserID);
            }
            else
            {
                //If the email address or the subject was changed, then the ticket needs to be updated.
                bool updateTicket = false;
                if (MailHelper.FormatEmailAddresses(this.TheTicket.CustomerEmailAddress) != this.ToAddresses)
                {
                    this.TheTicket.CustomerEmailAddress = this.ToAddresses;
                    updateTicket = true;
                }

                if (txtSubject.Text != String.Format("[{0}] {1}", TheTicket.TicketNumber, TheTicket.Subject))
                {
                    this.TheTicket.Subject = TicketEntity.RemoveTicketNumberFromSubject(txtSubject.Text).Trim();
                    updateTicket = true;
                }

                if (updateTicket)
                {
                    TheTicket.Save(UserHelper.ManagementUser.UserID);
                }

                // Only the department is needed on this path, because no group out parameter is
                // returned.
                department = GetDepartmentFromTicket(TheTicket);
            }

            // Create the new entry in the database
            TicketMessageEntity message = this.CreateReply(ref TheTicket, department.DisplayName, attachmentList, !chkIncomingTicket.Checked);
            message.CcAddresses = CcAddresses.Trim();
            message.IsFirstMessageOfTicket = IsNewTicket;

            TheTicket.Save(0);
            message.Save(UserHelper.ManagementUser.UserID, BridaNix.Data.HelperClasses.InterfaceUsedTypes.AgentWebInterface, out TheTicket);

            // Set ticket to unindexed to force indexing
            TheTicket.SetToUnindexed();

            // Incoming tickets get forwarded to the agent
            // Outgoing replies get dispatched to the customer
            if (chkIncomingTicket.Checked)
            {
                TicketHandling.SendForwardToAgent(TheTicket);
            }
            else
            {
                SendMessage(department, message.TicketMessageID, attachmentList);
            }

            return TheTicket;
        }

        /// <summary>
        /// Builds an unsaved ticket that is open, normal priority, and placed in the group's
        /// department. One UTC instant serves as open time, idle start and the seed for the ticket
        /// number. The customer address and trimmed subject are taken from the form.
        /// </summary>
        private TicketEntity CreateTicket(GroupEntity group, int UserID)
        {
            DateTime dtNow = DateTime.UtcNow;

            TicketEntity theTicket = new TicketEntity
                {
                    DepartmentID = group.DepartmentID,
                    GroupID = group.GroupID,
                    DateOpenedUTC = dtNow,
                    IdleStartTimeUTC = dtNow,
                    TicketNumber = TicketEntity.GenerateTicketNumber(dtNow),
                    TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Open,
                    CustomerEmailAddress = this.ToAddresses,
                    Subject = txtSubject.Text.Trim(),
                    TicketPriorityID = (int)TicketPriorityEntity.TicketPriorityTypes.Normal,
                    UserID = UserID,
                };
            return theTicket;
        }

        /// <summary>
        /// Saves the new ticket, then counts it against UserID in the group. The count also happens
        /// when UserID is still User_Queue.
        /// </summary>
        private TicketEntity CreateAndAssignTicket(GroupEntity group, int UserID)
        {
            TicketEntity theTicket = CreateTicket(group, UserID);
            theTicket.Save(UserHelper.ManagementUser.UserID);

            // Count the ticket for fairness
            UserInGroupEntity.CountTicketAssigned(group.GroupID, UserID);
            return theTicket;
        }

        /// <summary>
        /// Builds the outgoing MIME message and writes it as an .eml file into the outgoing spool
        /// directory; nothing is sent over a connection here. Every failure is reported through
        /// ProblemHandler and swallowed, so the reply already stored by CreateReply remains even
        /// when no file is written.
        /// </summary>
        private void SendMessage(DepartmentEntity dept, long replyID, IList<AttachmentItem> attachmentList)
        {
            try
            {
                Encoding enc = GlobalSettings.Settings.EmailTextEncoding;
                string body;
                EncodedResult htmlBody = null;

                Message mc;
                // HTML mode is taken from the plain box being hidden, which InitTextBox sets from
                // UseNiceBox. The body source chosen below uses UseNiceBox directly, so the two
                // settings have to agree.
                bool html = !txtBodyPlain.Visible;

                string toAddress = ToAddresses.Trim();
                string ccAddress = CcAddresses.Trim();
                string bccAddress = BccAddresses.Trim();

                string subject = txtSubject.Text.Trim();

                // The ticket number is added later only if the subject does not contain it
                // already. For example, "[N] Printer down" is left as it is, while "Printer down"
                // becomes "[N] Printer down" around the encoded text.
                bool addNumberToSubject = !subject.Contains(this.TheTicket.TicketNumber);

                // Adds the current agent's quality-control copies to whatever BCC the agent typed.
                bccAddress = TicketHandling.GetBccWithQualityControl(UserHelper.ManagementUser.UserID, bccAddress);

                string origBody;
                if (!Global.Settings.UseNiceBox)
                {
                    origBody = txtBodyPlain.Text.Trim();
                }
                else
                {
                    origBody = RadText.Content.Trim();

                    // Splits the editor HTML at a fixed FONT and HR block. A closing font tag is
                    // inserted just before that block and the editor style div block is put in
                    // front. Without the block, the closing tag goes at the end instead.
                    // StoreBodyText applies the same wrapping to the stored body.
                    int sep = origBody.IndexOf("<FONT face=\"Tahoma, Arial, Sans-Serif\" size=2>\r\n<HR align=center width=\"100%\" SIZE=2>");
                    if (sep != -1)
                    {
                        origBody = EditorStyleSheetHandler.GetDivBlock() + origBody.Insert(sep, "</font>");
                    }
                    else
                    {
                        origBody = EditorStyleSheetHandler.GetDivBlock() + RadText.Content.Trim() + "</font>";
                    }

                }

                if (html)
                {
                    // A non-empty style sheet definition held in session is put in front of the
                    // HTML, before the plain alternative is derived from it.
                    if (Session["CurrentStyleSheetDef"] != null && Session["CurrentStyleSheetDef"].ToString() != "")
                    {
                        origBody = Session["CurrentStyleSheetDef"] + origBody;
                    }

                    // In HTML mode the plain part is converted from the final HTML, so both
                    // alternatives carry the same content.
                    body = HtmlConverter.HtmlToPlainText(origBody);
                }
                else
                {
                    body = origBody;
                }

                // Each body is encoded separately, so the text and HTML parts can end up with
                // different charsets and transfer encodings. Any result other than QuotedPrintable
                // is labelled 7bit in the headers below.
                EncodedResult payload = EvbeDex.Common.Text.Encoder.EncodeBodyString(body, enc);
                body = payload.text;
                if (html)
                {
                    htmlBody = EvbeDex.Common.Text.Encoder.EncodeBodyString(origBody, enc);
                    origBody = htmlBody.text;
                }

                // Build the message
                if (html)
                {
                    // HTML mail is multipart/alternative with the plain part first and the HTML
                    // part second. Attachments are later added with AttachFile to this same
                    // message.
                    mc = new Message("multipart", "alternative");

                    Part mpText = new Part("text", "plain");
                    mpText.Body = body;
                    // The existing charset parameter is removed before the encoder's charset is
                    // added, so the part carries a single charset value.
                    mpText.ContentSubtypeParameters.Remove("charset");
                    mpText.ContentSubtypeParameters.Add("charset", payload.encoding.BodyName);
                    mpText.Headers["Content-Transfer-Encoding"] = new Header("Content-Transfer-Encoding", payload.transferEncoding == EncodedResult.TransferEncodings.QuotedPrintable ? "quoted-printable" : "7bit");
                    mc.Parts.Add(mpText);

                    Part mpHtml = new Part("text", "html");
                    mpHtml.Body = origBody;
                    mpHtml.ContentSubtypeParameters.Remove("charset");
                    mpHtml.ContentSubtypeParameters.Add("charset", htmlBody.encoding.BodyName);
                    mpHtml.Headers["Content-Transfer-Encoding"] = new Header("Content-Transfer-Encoding", htmlBody.transferEncoding == EncodedResult.TransferEncodings.QuotedPrintable ? "quoted-printable" : "7bit");
                    mc.Parts.Add(mpHtml);
                }
                else if (attachmentList.Count > 0)
                {
                    // Plain text with attachments needs a multipart/mixed container, with the text
                    // as its first part.
                    mc = new Message("multipart", "mixed");

                    Part mpText = new Part("text", "plain");
                    mpText.Body = body;
                    mpText.ContentSubtypeParameters.Remove("charset");
                    mpText.ContentSubtypeParameters.Add("charset", payload.encoding.BodyName);
                    mpText.Headers["Content-Transfer-Encoding"] = new Header("Content-Transfer-Encoding", payload.transferEncoding == EncodedResult.TransferEncodings.QuotedPrintable ? "quoted-printable" : "7bit");
                    mc.Parts.Add(mpText);
                }
                else
                {
                    // Plain text without attachments is a single-part message carrying the body,
                    // charset and transfer encoding directly.
                    mc = new Message("text", "plain");
                    mc.Body = body;
                    mc.ContentSubtypeParameters.Remove("charset");
                    mc.ContentSubtypeParameters.Add("charset", payload.encoding.BodyName);
                    mc.Headers["Content-Transfer-Encoding"] = new Header("Content-Transfer-Encoding", payload.transferEncoding == EncodedResult.TransferEncodings.QuotedPrintable ? "quoted-printable" : "7bit");
                }

                // The subject is encoded as a header value together with its "Subject: " prefix.
                // The ticket number is placed outside the encoded text.
                EncodedResult eresult = EvbeDex.Common.Text.Encoder.EncodeHeaderString(subject, enc, "Subject: ");
                mc.Subject = addNumberToSubject ? string.Format("[{0}] {1}", TheTicket.TicketNumber, eresult.text) : eresult.text;
                SmtpAccountEntity smtp = SmtpAccountEntity.Get(dept.SmtpAccountID);
                EncodedResult friendlyResult = EvbeDex.Common.Text.Encoder.EncodeHeaderString(smtp.FromFriendlyName, enc, "From: \"", false);
                // From combines the SMTP account's address and encoded friendly name with the
                // agent's display name, separated by " - " only when the display name is not
                // blank. Reply-To uses the same address and friendly name without the agent part.
                mc.From = StringUtilities.ToFriendlyEmail(smtp.FromAddress, friendlyResult.text, UserHelper.ManagementUser.UserData.DisplayName, UserHelper.ManagementUser.UserData.DisplayName.Trim().Length > 0 ? " - " : "");
                mc.ReplyTo = StringUtilities.ToFriendlyEmail(smtp.FromAddress, friendlyResult.text);
                mc.To = MailHelper.GetEmails(toAddress);
                mc.CC = MailHelper.GetEmails(ccAddress);
                mc.BCC = MailHelper.GetEmails(bccAddress);
                // The Date header uses the server's local time in RFC 822 form, while the entities
                // store UTC times.
                mc.Date = Rfc822DateTime.ToString(DateTime.Now);

                string messageIDExtension;
                try
                {
                    messageIDExtension = MailHelper.GetEmailAddress(smtp.FromAddress);
                    messageIDExtension = messageIDExtension.Substring(messageIDExtension.IndexOf("@"));
                }
                catch
                {
                    messageIDExtension = "";
                }

                Header msgIDHeader = new Header();
                msgIDHeader.Name = "Message-ID";
                // The id is a GUID without dashes followed by that extension, inside angle
                // brackets.
                msgIDHeader.Value = string.Format("<{0}{1}>", Guid.NewGuid().ToString().Replace("-", ""), messageIDExtension);
                mc.Headers.Add(msgIDHeader);

                for (int i = 0; i < attachmentList.Count; i++)
                {
                    // Each attachment is read from its temp path and named with its original file
                    // name.
                    mc.AttachFile(attachmentList[i].filePath, attachmentList[i].fileName);
                }

                //add these custom headers so they persist with the message through MDS processing. They will be used when it hits OMA
                mc.Headers.Add(new Header("x-st-department", dept.DepartmentID.ToString()));
                mc.Headers.Add(new Header("x-st-recipients", GetRecipientsXHeaderValue(toAddress, ccAddress, bccAddress)));
                mc.Headers.Add(new Header("x-st-replyid", replyID.ToString()));

                //save this to the out queue
                string mdsFilename = Guid.NewGuid().ToString().Replace("-", "") + ".eml";
                string mdsPath = Path.Combine(GlobalSettings.DynamicSiteInfo.SpoolDirectoryOut, mdsFilename);
                // Dispose is only reached after a successful write; an exception before this point
                // goes straight to the catch block.
                mc.WriteToFile(mdsPath);
                mc.Dispose();
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to send the reply email", true, false);
            }
        }

        /// <summary>
        /// Retrieve the X-Recipient header value based on the recipients of the TO, CC, and BCC addresses
        /// </summary>
        /// <param name="emailsTo"> 'To' email addresses to parse; semi-colon delimited </param>
        /// <param name="emailsCC"> 'Cc' email addresses to parse; semi-colon delimited </param>
        /// <param name="emailsBCC"> 'Bcc' email addresses to parse; semi-colon delimited </param>
        /// <returns> semi-colon delimited list of email addresses </returns>
        private static string GetRecipientsXHeaderValue(string emailsTo, string emailsCC, string emailsBCC)
        {
            // The To, CC and BCC lists are merged through MailHelper, so BCC addresses are passed
            // into the recipients header value as well.
            string[] emailLists = new string[] { emailsTo, emailsCC, emailsBCC };
            List<string> emailsAll = MailHelper.ExtractEmailAddresses(emailLists);

            return MailHelper.GetXRecipientHeaderValue(emailsAll);
        } //End of GetRecipientsXHeaderValue()

        /// <summary>
        /// Creates a reply and sets related ticket data
        /// </summary>
        /// <param name="ticket">ticket to add reply to</param>
        /// <param name="toDeptAddress">the department from/to address</param>
        /// <param name="attachmentList">a list of attachments to attach to the message</param>
        /// <param name="toCustomer">whether or not the reply is to the customer (true) or to the agent (false)</param>
        /// <returns></returns>
        private TicketMessageEntity CreateReply(ref TicketEntity ticket, string toDeptAddress, IEnumerable<AttachmentItem> attachmentList, bool toCustomer)
        {
            // The stored subject is the form text as typed, without the ticket number SendMessage
            // may add.
            TicketMessageEntity reply = new TicketMessageEntity
                {
                    DateReceivedUTC = DateTime.UtcNow,
                    Subject = txtSubject.Text.Trim(),
                    ToCustomer = toCustomer,
                    TicketID = ticket.TicketID,
                    UserID_From = UserHelper.ManagementUser.UserID
                };

            // The body is filled in before the first message save. StoreBodyText reads
            // reply.TicketMessageID while the message is still unsaved.
            StoreBodyText(reply);

            ticket.Save(UserHelper.ManagementUser.UserID);
            // The save returns a ticket through the ref parameter, so the caller's TheTicket is
            // replaced here as well.
            reply.Save(UserHelper.ManagementUser.UserID, BridaNix.Data.HelperClasses.InterfaceUsedTypes.AgentWebInterface, out ticket);

            // Direction decides address roles and counters. Callers pass the department display
            // name as toDeptAddress. Toward the customer, the To box is the recipient and the
            // department the sender, and ReplyCountOut goes up. For an incoming message the two
            // are swapped and ReplyCountIn goes up.
            if (toCustomer)
            {
                reply.ToAddress = ToAddresses.Trim();
                reply.FromAddress = toDeptAddress.Trim();

                ticket.ReplyCountOut++;
            }
            else
            {
                reply.FromAddress = ToAddresses.Trim();
                reply.ToAddress = toDeptAddress.Trim();

                ticket.ReplyCountIn++;
            }

            // Resetting the idle start and clearing IsIndexed are saved on the ticket here. The
            // addresses just set on reply are saved later, by the caller's message save.
            ticket.IdleStartTimeUTC = DateTime.UtcNow;
            ticket.IsIndexed = false;
            ticket.Save(UserHelper.ManagementUser.UserID);

            // Each upload is copied into the attachment store while its CRC is computed. If the
            // copy matches an attachment already on the ticket by length and CRC, the new copy is
            // deleted and the record points at the existing file. A failure for one attachment is
            // swallowed and the loop carries on, so that attachment gets no record.
            foreach (AttachmentItem item in attachmentList)
            {
                try
                {
                    string fileNameOnDisk = AttachmentStore.GetUniqueFilename(ticket.TicketID, item.fileName);
                    string newFile = AttachmentStore.GetNewAttachmentPhysicalPath(fileNameOnDisk);
                    uint crc = CrcFileCopy(item.filePath, newFile);
                    // A CRC of 0 means the copy failed, and it turns the duplicate search off.
                    TicketAttachmentEntity attachment = TryGetDuplicateAttachment(ticket.TicketID, item.size, crc);

                    if (attachment != null)
                    {
                        File.Delete(newFile);
                        fileNameOnDisk = attachment.FileNameOnDisk;
                    }

                    // A new record is saved even when a duplicate was found, so several records
                    // can share one file on disk.
                    TicketAttachmentEntity newAttachment = new TicketAttachmentEntity
                        {
                            FileNameOriginal = item.fileName,
                            FileNameOnDisk = fileNameOnDisk,
                            TicketID = reply.TicketID,
                            TicketMessageID = reply.TicketMessageID,
                            CRC = crc,
                            Length = item.size,
                            CreationDateUTC = DateTime.UtcNow
                        };
                    newAttachment.Save();
                }
                catch
                {
                }
            }

            return reply;
        }

        /// <summary>
        /// Tries to find an attachment with a matching length and crc value
        /// </summary>
        /// <param name="ticketID">the attachment's ticket ID</param>
        /// <param name="fileLength">the attachments length</param>
        /// <param name="crcVal">the attachments cyclic redundancy check value</param>
        /// <returns>a matching attachment, if any</returns>
        private static TicketAttachmentEntity TryGetDuplicateAttachment(int ticketID, int fileLength, uint crcVal)
        {
            // Returns the first attachment on the ticket whose length and CRC both match. The
            // stored CRC is compared after widening crcVal to long. A crcVal of 0, which
            // CrcFileCopy returns on failure, skips the lookup and yields null.
            TicketAttachmentEntity attachment = null;

            if (crcVal != 0)
            {
                List<TicketAttachmentEntity> allAttchments = TicketAttachmentEntity.GetByTicketID(ticketID);
                foreach (TicketAttachmentEntity curAttachment in allAttchments)
                {
                    if (curAttachment.Length == fileLength && curAttachment.CRC == (long)crcVal)
                    {
                        attachment = curAttachment;
                        break;
                    }
                }
            }

            return attachment;
        }

        /// <summary>
        /// Coppies a source file to a destination file and then calculates and outputs its cyclic redundancy check value
        /// </summary>
        /// <param name="srcFile">source file to copy from</param>
        /// <param name="destFile">destination file to copy to</param>
        /// <returns>returns the CRC or 0 if there was a problem</returns>
        private static uint CrcFileCopy(string srcFile, string destFile)
        {
            // Copies srcFile into destFile through a CrcStream and returns the CRC of the bytes
            // written. Any failure is reported through ProblemHandler and returns 0, which callers
            // read as no usable CRC.
            uint crc = 0;

            //// Copy the file while calculating a crc value on the fly
            FileStream diskFile = null;
            CrcStream crcStream = null;
            try
            {
                // FileMode.Create replaces any existing file at destFile.
                diskFile = new FileStream(destFile, FileMode.Create);
                crcStream = new CrcStream(diskFile);

                const int ReadBufferSize = 1024;
                byte[] buffer = new byte[ReadBufferSize];
                using (BinaryReader reader = new BinaryReader(new FileStream(srcFile, FileMode.Open)))
                {
                    // Read returns 0 only at end of stream, which ends the loop. Only the bytes
                    // actually read are written, so a 2500-byte file goes through in blocks of
                    // 1024, 1024 and 452.
                    for (int bytes = reader.Read(buffer, 0, buffer.Length); bytes > 0; bytes = reader.Read(buffer, 0, buffer.Length))
                    {
                        crcStream.Write(buffer, 0, bytes);
                    }
                }

                crc = crcStream.WriteCrc;
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to save an attachment", true, true);
            }
            finally
            {
                // Both streams are closed in finally, even after a failure. The null checks cover
                // a failure that happened before either stream was created.
                if (crcStream != null)
                {
                    crcStream.Close();
                }

                if (diskFile != null)
                {
                    diskFile.Close();
                }
            }

            return crc;
        }

        /// <summary>
        /// Sets reply.BodyHtml and ShowAllMessageContent from the editor in use.
        /// ShowAllMessageContent turns false when the edited body, with all whitespace removed,
        /// still ends with a freshly built quote of the history; the quote is then cut from the
        /// stored body. New tickets and replies aimed at one specific message always keep all
        /// content.
        /// </summary>
        private void StoreBodyText(TicketMessageEntity reply)
        {
            if (Global.Settings.UseNiceBox)
            {
                if (TheTicket != null)
                {
                    if (GetQueryInt("RespondToReplyID") != 0)
                    {
                        reply.ShowAllMessageContent = true;
                    }
                    else
                    {
                        string quote = MessageTools.ReplaceReplyMessageHtml(string.Empty, this.GetMessages(), reply.TicketMessageID);

                        // Spaces, tabs and line breaks are removed from both sides, so layout
                        // changes don't matter. For example, "Thanks!\r\n\r\nOld text" becomes
                        // "Thanks!Oldtext", which still ends with the quote "Oldtext", so the
                        // quote is treated as intact.
                        string noWsChange = EvbeDex.Web.HtmlConverter.HtmlToPlainText(RadText.Content).Trim().Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\n", "");
                        string noWsReply = EvbeDex.Web.HtmlConverter.HtmlToPlainText(quote).Trim().Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\n", "");
                        reply.ShowAllMessageContent = !noWsChange.EndsWithInvariant(noWsReply);
                    }
                }
                else
                {
                    reply.ShowAllMessageContent = true;
                }

                string history = RadText.Content.Trim();

                // The stored body starts as the full editor content; it is trimmed below only when
                // the quote was left intact.
                reply.BodyHtml = history;

                if (!reply.ShowAllMessageContent)
                {
                    // Looks for a div with a fixed id, written either with or without quotes.
                    // Everything from that div onward is dropped and trailing HTML whitespace is
                    // removed. A match at position 0 is ignored, so a body that starts with the
                    // div is kept whole.
                    int sep1 = history.IndexOfInvariant("<div id=\"ad19e6394d92458dbe90e9881e87505b\">");
                    int sep2 = history.IndexOfInvariant("<div id=ad19e6394d92458dbe90e9881e87505b>");
                    if (sep1 != -1 && sep1 < history.Length && sep1 > 0)
                    {
                        reply.BodyHtml = MessageTools.RemoveEndingHtmlWhitespace(history.Substring(0, sep1));
                    }
                    else if (sep2 != -1 && sep2 < history.Length && sep2 > 0)
                    {
                        reply.BodyHtml = MessageTools.RemoveEndingHtmlWhitespace(history.Substring(0, sep2));
                    }
                }

                // Applies the same font wrapping as SendMessage, so the stored HTML matches the
                // HTML that was sent.
                int sep = reply.BodyHtml.IndexOf("<FONT face=\"Tahoma, Arial, Sans-Serif\" size=2>\r\n<HR align=center width=\"100%\" SIZE=2>");
                if (sep != -1)
                {
                    reply.BodyHtml = EditorStyleSheetHandler.GetDivBlock() + reply.BodyHtml.Insert(sep, "</font>");
                }
                else
                {
                    reply.BodyHtml = EditorStyleSheetHandler.GetDivBlock() + reply.BodyHtml + "</font>";
                }
            }
            else
            {
                // messageLength stays 0 unless a quote is built, and 0 later prevents any cut.
                int messageLength = 0;
                if (TheTicket != null)
                {
                    if (GetQueryInt("RespondToReplyID") != 0)
                    {
                        reply.ShowAllMessageContent = true;
                    }
                    else
                    {
                        string quote = MessageTools.ReplaceReplyMessagePlainText(string.Empty, this.GetMessages(), reply.TicketMessageID);
                        messageLength = quote.Length;

                        string noWsChange = txtBodyPlain.Text.Trim().Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\n", "");
                        string noWsReply = quote.Trim().Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\n", "");
                        reply.ShowAllMessageContent = !noWsChange.EndsWithInvariant(noWsReply);
                    }
                }
                else
                {
                    reply.ShowAllMessageContent = true;
                }

                reply.BodyHtml = txtBodyPlain.Text;
                int length;

                if (!reply.ShowAllMessageContent)
                {
                    // The quote is cut by length from the end. For example, a 500-character body
                    // with a 380-character quote keeps its first 120 characters, trimmed. The
                    // guard skips the cut when no quote text was built or when the quote is as
                    // long as the body or longer.
                    length = reply.BodyHtml.Length - messageLength;

                    if (length < reply.BodyHtml.Length && length > 0)
                    {
                        reply.BodyHtml = reply.BodyHtml.Substring(0, length).Trim();
                    }
                }

                // Each CRLF becomes <br> followed by CRLF, so the plain text keeps its line breaks
                // as HTML. Lone LF characters are left unchanged.
                reply.BodyHtml = reply.BodyHtml.Trim().Replace("\r\n", "<br>\r\n");

                int sep = reply.BodyHtml.IndexOf("<FONT face=\"Tahoma, Arial, Sans-Serif\" size=2>\r\n<HR align=center width=\"100%\" SIZE=2>");
                if (sep != -1)
                {
                    reply.BodyHtml = EditorStyleSheetHandler.GetDivBlock() + reply.BodyHtml.Insert(sep, "</font>");
                }
                else
                {
                    reply.BodyHtml = EditorStyleSheetHandler.GetDivBlock() + reply.BodyHtml + "</font>";
                }
            }
        }

        /// <summary>
        /// Runs on every request. Besides the editor setup and checkbox caption, the address label
        /// reads From for incoming messages and To otherwise, following the posted checkbox state.
        /// </summary>
        private void SetupControls()
        {
            STRadHelper.Setup(RadText, this.Page as CustomPage, Request.Browser);

            chkIncomingTicket.Text = PageString("IncomingTicket");

            lblCustomerEmail.Text = chkIncomingTicket.Checked ? GlobalStrings.From : GlobalStrings.To;
        }

        /// <summary>
        /// Shows exactly one editor. SendMessage uses the plain box's visibility to choose HTML
        /// mode, so this must follow UseNiceBox.
        /// </summary>
        private void InitTextBox()
        {
            // Setup RAD Editor
            if (Global.Settings.UseNiceBox)
            {
                STRadHelper.Setup(this.RadText, this.Page as CustomPage, this.Request.Browser);
                this.RadText.Visible = true;
                this.txtBodyPlain.Visible = false;
            }
            else
            {
                this.RadText.Visible = false;
                this.txtBodyPlain.Visible = true;
            }
        }

        /// <summary>
        /// Only makes the customer address label visible; it is called on the first load only.
        /// </summary>
        private void ShowAndHideInterfaceElements()
        {
            lblCustomerEmail.Visible = true;
        }

        // Add client-side startup script to show the RadWindow for inserting responses
        private void ShowReplyPane()
        {
            // Department 0 is used for a new ticket. The script is a String.Format template, so
            // its braces are doubled; {0} is the application path, {1} TicketUniqueID and {2} the
            // department id. In a top-level window the named ResponsesWindow is opened with the
            // department. Inside a frame, ShowGenericRadWindow is called with 280 and 360 and
            // without the department.
            int deptId = this.TheTicket == null ? 0 : this.TheTicket.DepartmentID;

            this.Page.ClientScript.RegisterClientScriptBlock(
                this.GetType(),
                "windowsresponses",
                string.Format(
                    @"
                    function ShowResponsesRadWindow()
			        {{
                        if (parent == self)
                        {{
 			                var ownd = GetRadWindowManager().GetWindowByName('ResponsesWindow');
			                ownd.SetUrl('{0}UserControls/Popups/frmInsertResponse.aspx?uid={1}&did={2}&type=ticket');
                            ownd.Show();
                        }}
                        else
                            ShowGenericRadWindow('{0}UserControls/Popups/frmInsertResponse.aspx?uid={1}&type=ticket', 280, 360, null);
			        }}",
                    EvbeDex.Web.WebPath.VirtualAppPath,
                    this.TicketUniqueID,
                    deptId), true);
        }

        /// <summary>
        /// Switches the mode after loading and fills the fields again. For an existing ticket this
        /// overwrites To and subject, and also CC in ReplyAll mode, discarding any edits.
        /// </summary>
        internal void SetMode(ReplyMode mode)
        {
            Mode = mode;
            InitializeValues();
        }

        private void InitializeValues()
        {
            // For an existing ticket, fills To, the subject and, in ReplyAll mode, CC, and hides
            // group selection. For a new ticket it only shows the incoming checkbox.
            if (!IsNewTicket)
            {
                var recipients = new List<string>();

                if (Mode == ReplyMode.ReplyAll)
                {
                    // Get the list of messages belonging to the ticket from which we're replying
                    var messagesFromCustomer = TicketMessageEntity.GetByTicket(this.TheTicket.TicketID, true).Where(p => !p.ToCustomer);

                    if (messagesFromCustomer.Count() > 0)
                    {
                        // grab the most recent addresses
                        var msg = messagesFromCustomer.ElementAt(0);
                        if (msg != null)
                        {
                            List<string> ccAddresses = new List<string>();

                            // add the from, to, and cc addresses, AND the BridaNix ticket's email address (since the body was added via a popup or via an email)
                            var tomsgFromAdrs = msg.FromAddress + (!msg.FromAddress.EndsWith(";") ? ";" : "") + msg.ToAddress;
                            foreach (string address in EmailParser.GetEmailAddresses(tomsgFromAdrs))
                            {
                                MailHelper.AddEmailToList(address, ref recipients);
                            }

                            foreach (string address in EmailParser.GetEmailAddresses(this.TheTicket.CustomerEmailAddress))
                            {
                                MailHelper.AddEmailToList(address, ref recipients);
                            }

                            foreach (string address in EmailParser.GetEmailAddresses(msg.CcAddresses))
                            {
                                MailHelper.AddEmailToList(address, ref ccAddresses);
                            }

                            // Department POP addresses are removed from CC here, and from To
                            // further below.
                            ccAddresses.RemoveAll(p => TicketHandling.IsADepartmentPOPEmail(p));
                            txtCC.Text = string.Join("; ", ccAddresses.ToArray());
                        }
                    }
                }

                // if we don't have addresses, then we're not doing the ReplyAll, so add the ticket's email address
                if (recipients.Count == 0)
                {
                    foreach (string address in EmailParser.GetEmailAddresses(this.TheTicket.CustomerEmailAddress))
                    {
                        MailHelper.AddEmailToList(address, ref recipients);
                    }
                }

                // remove the POP email addresses
                recipients.RemoveAll(p => TicketHandling.IsADepartmentPOPEmail(p));
                EmailAddress.Text = string.Join("; ", recipients.ToArray());
                // The "[number] subject" form is exactly what Create and CreateAndSend compare
                // against to detect an unchanged subject.
                txtSubject.Text = String.Format("[{0}] {1}", this.TheTicket.TicketNumber, this.TheTicket.Subject);
                // An existing ticket keeps its own group, so the group and agent choice is hidden.
                trAssignmentSelection.Visible = false;
            }
            else
            {
                chkIncomingTicket.Visible = true;
            }
        }

        /// <summary>
        /// Gets a specific string in the page resource file from the specified key
        /// </summary>
        /// <param name="id">Key for the resource</param>
        /// <returns>Resource string or an error indicator if key cannot be found</returns>
        protected string PageString(string id)
        {
            // Requires the host page to be a CustomPage, otherwise the cast throws.
            return ((CustomPage)this.Page).PageString(id);
        }

        /// <summary>
        /// Gets a specific string in the global resource file from the specified key
        /// </summary>
        /// <param name="id">Key for the resource</param>
        /// <returns>Resource string or an error indicator if key cannot be found</returns>
        protected string GlobalString(string id)
        {
            // Same requirement: the host page must be a CustomPage.
            return ((CustomPage)this.Page).GlobalString(id);
        }

        private void LoadGroups()
        {
            // The groupid query value pre-selects a group. If it is missing or not a number,
            // selectedGroupID is 0 and nothing is selected, so the first item, the placeholder, is
            // the one the list shows.
            string groupid = Request.QueryString["groupid"] ?? "";
            int selectedGroupID;
            int.TryParse(groupid, out selectedGroupID);

            TransferToList.Items.Clear();
            // The placeholder's empty value is what Create, CreateAndSend, SelectedDepartment and
            // SetAgentList detect as no group chosen.
            TransferToList.Items.Add(new ListItem(PageString("SelectGroup"), ""));

            var departments = DepartmentCache.GetAll();
            var groups = GroupCache.GetAll();

            // Items follow the order of DepartmentCache.GetAll, then GroupCache.GetAll, and read
            // "Department / Group" with translated names. Internal or deleted departments and
            // groups are left out.
            foreach (DepartmentEntity department in departments)
            {
                if (!department.IsInternal && !department.IsDeleted)
                {
                    foreach (GroupEntity group in groups)
                    {
                        // add the group only if the department is not deleted; this enables easy undo
                        if (!group.IsDeleted && !group.IsInternal && group.DepartmentID == department.DepartmentID)
                        {
                            ListItem item = new ListItem(string.Format("{0} / {1}", TranslationHelper.GetTranslation(department.DisplayName), TranslationHelper.GetTranslation(group.GroupName)),
                                            group.GroupID.ToString());

                            if (group.GroupID == selectedGroupID)
                            {
                                item.Selected = true;
                            }

                            TransferToList.Items.Add(item);
                        }
                    }
                }
            }
        }

        #region Control Events

        protected void chkIncomingTicket_CheckedChanged(object sender, EventArgs e)
        {
            // An incoming message hides the CC row. The client resize functions are called, and
            // the signature is removed or put back to match the new direction.
            trCcAddresses.Visible = !chkIncomingTicket.Checked;

            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "CallResize", "ResizeEditorDelayed();ResizePage();", true);

            this.ProcessSignature();
        }

        /// <summary>
        /// Raised only when the group selection changes. Having no subscribers is allowed, because
        /// the handler checks for null first.
        /// </summary>
        public event DepartmentSelectedDlg DepartmentSelected;

        protected void TransferToList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The current agent choice is carried over: SetAgentList selects the same agent again
            // if they are also in the new group, otherwise auto assign remains selected.
            string selectedAgentIdStr = TransferToAgentList.SelectedValue;
            SetAgentList(selectedAgentIdStr);

            this.ProcessSignature();

            // Resize the window...
            string functionCall = "ResizeEditorDelayed();ResizePage();";
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "CallResize", functionCall, true);

            if (this.DepartmentSelected != null)
                this.DepartmentSelected();
        }

        private void ProcessSignature()
        {
            // For an outgoing message with a valid group, builds the signature from the group's
            // brand, department and group. It replaces the previous plain signature in the text
            // box and, in HTML mode, calls the client ReplaceSignature with the escaped HTML. For
            // an incoming message or no group, it removes the old plain signature and clears the
            // signature on the client.
            var selectedGroupIDStr = this.TransferToList.SelectedValue;
            var selectedGroupID = -1;

            if (!this.chkIncomingTicket.Checked && int.TryParse(selectedGroupIDStr, out selectedGroupID))
            {
                string newSignature = string.Empty;
                var groupID = selectedGroupID;
                var group = GroupCache.Get(groupID);
                var departmentID = group.DepartmentID;
                var department = DepartmentCache.Get(departmentID);
                // The department's brand has to be in BrandCache, because its BrandID is read
                // without a check.
                var brand = BrandCache.GetFromCache(department.BrandID);                
                var brandID = brand.BrandID;

                var userID = UserHelper.ManagementUser.UserID;

                var context = new SignatureContext(brandID, departmentID, groupID, userID);
                newSignature = SignatureFactory.ProcessSignature(context);

                string newPlainTextSignature = EvbeDex.Web.HtmlConverter.HtmlToPlainText(newSignature);
                // The HTML is escaped before it is placed inside the single-quoted script argument
                // passed to ReplaceSignature.
                newSignature = EvbeDex.Common.TextHelper.EscapeString(newSignature, true);

                // Replace the current plaintext signature with the new one.
                string oldPlainText = this.txtBodyPlain.Text;
                // Carriage returns are dropped from the stored signature before searching for it,
                // so a signature stored with CRLF can still be found in LF-only text.
                string oldSignature = this.CurrentPlainTextSignature.Replace("\r", string.Empty);

                if (!string.IsNullOrEmpty(oldSignature))
                {
                    oldPlainText = oldPlainText.Replace(oldSignature, string.Empty);
                }

                // Put two new lines before the signature if necessary or else it will be appended to the last line and won't be automatically converted to HTML.
                this.txtBodyPlain.Text = oldPlainText + (oldPlainText.EndsWith("\n\n") ? "\n" : string.Empty) + newPlainTextSignature;
                this.CurrentPlainTextSignature = newPlainTextSignature;

                if (Global.Settings.UseNiceBox)
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "ReplaceSig", "ReplaceSignature('" + newSignature + "');", true);
                }
            }
            else
            {
                string oldSignature = this.CurrentPlainTextSignature.Replace("\r", string.Empty);
                // The old signature is removed only if it is non-empty and actually found.
                // CurrentPlainTextSignature is not changed on this branch.
                if (this.txtBodyPlain.Text.IndexOf(oldSignature) >= 0 && !string.IsNullOrEmpty(oldSignature))
                {
                    this.txtBodyPlain.Text = this.txtBodyPlain.Text.Replace(oldSignature, string.Empty);
                }

                if (Global.Settings.UseNiceBox)
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "ReplaceSigEmpty", "ReplaceSignature('');", true);
                }
            }
        }

        private void SetAgentList(string selectedAgentIdStr)
        {
            // selectedAgentIdStr must be empty or an integer, or Convert.ToInt32 throws. The first
            // item, auto assign, has an empty value, which Create treats as User_Queue.
            int agentIdToSelect = 0;
            if (selectedAgentIdStr.Trim().Length > 0)
                agentIdToSelect = Convert.ToInt32(selectedAgentIdStr);

            TransferToAgentList.Items.Clear();

            TransferToAgentList.Items.Add(new ListItem(GlobalStrings.AutoAssign, ""));

            if (!string.IsNullOrEmpty(TransferToList.SelectedValue))
            {
                // Lists only users with the agent role who belong to the selected group, each once
                // even if they have several memberships. The list is ordered by UserEntity's own
                // sort.
                var usersById = UserCache.GetDictionaryByRoleID(RoleEntity.Role_Agent);
                var uinGrps = UserInGroupCache.GetByGroupID(int.Parse(TransferToList.SelectedValue));
                List<UserEntity> uesForGroup = new List<UserEntity>();

                UserEntity ue;
                foreach (UserInGroupEntity uing in uinGrps)
                {
                    if (usersById.TryGetValue(uing.UserID, out ue) && !uesForGroup.Contains(ue))
                    {
                        uesForGroup.Add(ue);
                    }
                }

                uesForGroup.Sort();

                string displayName;
                foreach (UserEntity user in uesForGroup)
                {
                    displayName = user.DisplayName;
                    // A user is marked inactive if any of their memberships in this group is
                    // inactive for tickets.
                    foreach (UserInGroupEntity uing in uinGrps)
                    {
                        if (!uing.IsActiveForTickets && user.UserID == uing.UserID)
                        {
                            displayName += " " + PageString("Inactive");
                            break;
                        }
                    }

                    ListItem itemNew = new ListItem(displayName, user.UserID.ToString());

                    // An id that matches no listed user leaves auto assign selected.
                    if (user.UserID == agentIdToSelect) // if this is the one we were told to select...
                        itemNew.Selected = true;

                    TransferToAgentList.Items.Add(itemNew); // add to the dropdown list
                }
            }
        }

        #endregion

        /// <summary>
        /// Has to run before Page_Load for ShowReplyPane and InitializeValues to see the ticket,
        /// and again on each request, since these are plain fields. A null ticket means a new
        /// ticket. TicketUniqueID goes into the responses popup URL.
        /// </summary>
        internal void Initialize(TicketEntity ticket, string ticketUniqueID, ReplyMode mode)
        {
            this.IsNewTicket = ticket == null;
            this.Mode = mode;
            this.TheTicket = ticket;
            this.TicketUniqueID = ticketUniqueID;
        }

        private static DepartmentEntity GetDepartmentFromTicket(TicketEntity ticket)
        {
            // Finds the department through the ticket's group rather than through the ticket's
            // DepartmentID.
            int groupID = ticket.GroupID;
            GroupEntity group = GroupCache.Get(groupID);
            int departID = group.DepartmentID;
            return DepartmentCache.Get(departID);
        }

        #region FileUpload

        /// <summary>
        /// Update the UI's list of files.  This could be updated to support images too...
        /// </summary>
        private void ShowFiles()
        {
            // Rebinds the repeater from lstUploaded with the remove caption, the original name and
            // a separator. Every item but the first gets ", " as its separator, so names a, b, c
            // get "", ", ", ", ". The attachments row is hidden with display none, so it stays in
            // the page for client script.
            DataTable dt = new DataTable();
            dt.Columns.Add("RemoveText");
            dt.Columns.Add("Text");
            dt.Columns.Add("Separator");

            bool first = true;
            foreach (ListItem item in lstUploaded.Items)
            {
                DataRow dr = dt.NewRow();
                dr["RemoveText"] = PageString("remove");
                dr["Text"] = item.Text;
                dr["Separator"] = first ? "" : ", ";
                dt.Rows.Add(dr);
                first = false;
            }

            rpAttachments.DataSource = dt;
            rpAttachments.DataBind();

            _FileCount = dt.Rows.Count;

            trAttachmentsArea.Style["display"] = lstUploaded.Items.Count > 0 ? "" : "none";
        }

        /// <summary>
        /// Performs an action on an attachment based on command
        /// </summary>
        /// <param name="source">source object</param>
        /// <param name="e">RepeaterCommandEventArgs</param>
        private void rpAttachments_ItemCommand_1(object source, RepeaterCommandEventArgs e)
        {
            // Only the first list item whose text equals the argument exactly, as an ordinal
            // comparison, is removed. Removal happens after the loop because the item collection
            // cannot be changed while it is being enumerated.
            string origFileName = (string)e.CommandArgument; // since we're using a repeater, commandargument will be the filename as it appears/displays to the user

            ArrayList itemsToRemove = new ArrayList(lstUploaded.Items.Count);

            // let us find the actual uploaded... uploaded list is the actual list of files uploaded...
            // we have to search thru this low-level collection and find the one items we want to remove...
            foreach (ListItem item in lstUploaded.Items)
            {
                if (item.Text == origFileName)
                {
                    itemsToRemove.Add(item);
                    break; // break when found for efficiency
                }
            }

            foreach (ListItem item in itemsToRemove)
            {
                lstUploaded.Items.Remove(item);
            }

            ShowFiles(); // refresh the UI now
        }

        #endregion

        #region Properties

        /// <summary>
        /// Client ids exposed so the host page's scripts can reach the CC, BCC, subject, address
        /// and editor elements.
        /// </summary>
        public string TxtCCClientID
        {
            get { return txtCC.ClientID; }
        }
        public string TxtBCCClientID
        {
            get { return txtBcc.ClientID; }
        }
        public string TxtSubjectClientID
        {
            get { return txtSubject.ClientID; }
        }
        public string RadTextClientID
        {
            get { return this.RadText.ClientID; }
        }
        public string EmailAddressClientID
        {
            get { return this.EmailAddress.ClientID; }
        }
        public string TxtBodyPlainClientID
        {
            get { return this.txtBodyPlain.ClientID; }
        }
        /// <summary>
        /// Reflects the last ShowFiles call in this request, or 0 if ShowFiles has not run.
        /// </summary>
        public int AttachedFileCount
        {
            get { return _FileCount; }
        }
        public Telerik.Web.UI.RadEditor RadTextEditor
        {
            get
            {
                return this.RadText;
            }
        }

        /// <summary>
        /// Set only by Initialize and read by Create, CreateAndSend, Send and InitializeValues.
        /// </summary>
        private bool IsNewTicket
        {
            get { return _isNewTicket; }
            set { _isNewTicket = value; }
        }

        /// <summary>
        /// Set by Initialize. Left empty, the popup URL is built with an empty uid value.
        /// </summary>
        public string TicketUniqueID = "";
        #endregion
    }
}
