/*
 * Provides several popup pages and one data holder. The transfer page gathers knowledge base
 * article IDs from the request and, in bulk mode, from session. It reassigns them all to one agent
 * with a single UPDATE, or to nobody when "None" is picked. It then optionally adds the note as a
 * comment to each article over the same connection before closing the popup. The two draft pages
 * are yes/no prompts that answer by emitting client script: one navigates or opens the ticket
 * popup, the other returns `true` to its opener. The address page loads a ticket, chat or call log
 * from the query string, validates the edited customer email and saves it only when it changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common.Strings;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses.DataAccess;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Modals
{
    /// <summary>
    /// This modals will Transfer article to new agent
    /// </summary>
    public class frmTransferKB : CustomPage
    {

        #region Definitions

        /// <summary>
        /// Receives the script text that closes the popup once the transfer has been saved.
        /// </summary>
        protected Label InjectScript;
        protected ButtonBarIcon CancelButton;
        protected ButtonBarIcon SaveButton;
        protected UpdatePanel UpdatePanelTarget;
        protected SettingsContainer SettingsContainer2;
        protected DropDownSetting ddlTransferToAgent;
        protected MultiLineTextSetting txtTransferNote;

        /// <summary>
        /// Filled fresh inside each save click from the request and session, so it only holds IDs
        /// for the current postback.
        /// </summary>
        private readonly List<int> ArticleNumbers = new List<int>();

        #endregion Definitions

        #region Page Events

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every load, postbacks included, so the note box keeps its width after each
            // round trip.
            txtTransferNote.TextBox.Width = System.Web.UI.WebControls.Unit.Percentage(95);
            PopupStyle = PopupType.H2cPopup;
            Title = GlobalStrings.Transfer;
            AddNoCacheHeadItems();
            // The list is filled only on the first request, because `LoadAgents` clears the items
            // and would discard the choice that `SaveButton_Click` reads on postback.
            if (!IsPostBack)
            {
                LoadAgents();
                ddlTransferToAgent.Focus();
            }
        }
        #endregion


        #region Methods methods

        /// <summary>
        /// Load all active agents in agent list
        /// </summary>
        private void LoadAgents()
        {
            // A hidden dropdown is left empty.
            if (!ddlTransferToAgent.Visible)
                return;
            ddlTransferToAgent.Items.Clear();
            // The "None" entry carries value "0", which `SaveButton_Click` turns into a database
            // NULL so the articles end up with no agent.
            ddlTransferToAgent.Items.Add(new ListItem("- " + GlobalStrings.None + " -", "0"));
            List<UserEntity> agents = UserEntity.Cache.GetByRoleID((int)UserRoleTypes.Agent, false);
            // The order comes from `UserEntity`'s own comparison.
            agents.Sort();
            foreach (UserEntity agent in agents)
            {
                // The queue user is listed among agents but is not offered as a transfer target.
                if (agent.UserID == UserEntity.User_Queue)
                    continue;
                ddlTransferToAgent.Items.Add(agent.FullName, agent.UserID.ToString());
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Transfer selected article
        /// </summary>
        protected void SaveButton_Click(object sender, EventArgs e)
        {
            // Both sources can contribute: `articleID=5` plus a bulk session array `[7,8]` gives
            // 5, 7, 8. A non-numeric `articleID` makes `Convert.ToInt32` throw.
            if (!string.IsNullOrEmpty(Request["articleID"]))
            {
                //Loading from control
                ArticleNumbers.Add(Convert.ToInt32(Request["articleID"]));
            }

            // The match is case-insensitive, so `bulk=TRUE` also counts. The session entry must
            // hold an `int[]`; a missing entry casts to null and `AddRange` throws.
            if (String.Compare(Request.QueryString["bulk"], "true", true, CultureInfo.InvariantCulture) == 0)
            {
                //Loading from session
                ArticleNumbers.AddRange((int[])Session["--BulkArticles--"]);
            }

            // "0" here means the "None" entry.
            int newAgentToTransfer = Convert.ToInt32(ddlTransferToAgent.SelectedValue);

            // The IDs are joined into the IN list, e.g. 5, 7 and 8 become "in (5,7,8)". Only the
            // agent ID goes in as a parameter.
            string articleIdsParam = string.Join(",", ArticleNumbers.ToArray());
            // Passed by ref so the helper can assign it. The comment saves below then reuse the
            // same connection, and it is closed at the end only if it was set.
            IDbConnection dbCon = null;
            string transferAgent = "Update " + KbArticleEntity.TableName + " set UserID = @agentID where KbArticleID in (" + articleIdsParam + ")";

            // Selecting "None" (0) writes NULL into UserID instead of 0.
            DataLayerShortcut.ExecuteNonQuery(ref dbCon, transferAgent,
                newAgentToTransfer == 0 ? new SqlParameter("@agentID", DBNull.Value) : new SqlParameter("@agentID", newAgentToTransfer));

            // One agent comment is written per transferred article, credited to the current
            // management user and stamped with the UTC time. A blank note adds nothing.
            if (txtTransferNote.Text.HasValueTrimmed())
            {
                //Adding agent comments
                foreach (int articleid in ArticleNumbers)
                {
                    KbAgentCommentEntity kbAgentComment = new KbAgentCommentEntity();
                    kbAgentComment.CommentText = txtTransferNote.Text;
                    kbAgentComment.KbArticleID = articleid;
                    kbAgentComment.UserID = UserHelper.ManagementUser.UserID;
                    kbAgentComment.DateEnteredUTC = DateTime.UtcNow;
                    kbAgentComment.Save(ref dbCon);
                }
            }

            // Close and dispose run only if a connection was actually assigned along the way.
            if (dbCon != null)
            {
                dbCon.Close();
                dbCon.Dispose();
            }
            // The bulk list is dropped so a later bulk transfer cannot reuse these IDs.
            Session.Remove("--BulkArticles--");
            // `ClosePopup` is called after a 50 ms delay.
            InjectScript.Text = "<script>setTimeout('ClosePopup();',50);</script>";
        }

        #endregion
    }
    /// <summary>
    /// Modal for Confirmation
    /// </summary>
    public class frmDraftConfirmation : CustomPage
    {
        protected ButtonBarIcon btnNo;
        protected ButtonBarIcon btnYes;
        protected SettingsContainer SettingsContainer1;
        protected SettingsHeader txtNote;

        #region Events and Properties
        /// <summary>
        /// Handles the Page_Init event of the Page control.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            // Only the Yes button is wired here.
            btnYes.Click += btnYes_Click;
            base.OnInit(e);
        }
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Message;
            // The prompt asks whether to continue with an existing draft.
            txtNote.Text = GlobalStrings.DraftExistsPrompt;
        }
        /// <summary>
        /// Handles the Click event of the Yes control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnYes_Click(object sender, EventArgs e)
        {            
            // When either ID is missing, the page falls back to the No behaviour, which itself
            // does nothing unless a ticket ID is present.
            if (TicketMessageID == null || TicketID == null)
            {
                btnNo_Click(sender, e);
                return;
            }
            // With ticket 12, message 34 and mode `replyall`, this gives
            // `…Tickets/frmTicket.aspx?ticketid=12&messageid=34&popup=true&replyall=true`. The
            // parent window is sent there and the popup closes.
            string url = string.Format(WebPath.VirtualAppPath + "Tickets/frmTicket.aspx?ticketid={0}&messageid={1}&popup=true{2}", TicketID.Value, TicketMessageID.Value, ReplyModeQueryString);
            ScriptManager.RegisterStartupScript(this, GetType(), "GenericPopup", "parent.location.href = \"" + url + "\";ClosePopup(true);", true);
        }
        /// <summary>
        /// Handles the Click event of the No control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnNo_Click(object sender, EventArgs e)
        {
            if (TicketID == null)
                return;
            // The ticket is reopened without a message ID, in a new 850×500 resizable popup named
            // `replyTicket`, and this prompt closes.
            string url = string.Format(WebPath.VirtualAppPath + "Tickets/frmTicket.aspx?ticketid={0}&popup=true{1}", TicketID.Value, ReplyModeQueryString);
            ScriptManager.RegisterStartupScript(this, GetType(), "GenericPopup", "GenericPopup('" + url + "', 'replyTicket', 'width=850,height=500,resizable=yes');ClosePopup(true);", true);
        }
        /// <summary>
        /// Re-Construct the query string
        /// </summary>
        public string ReplyModeQueryString
        {
            get
            {
                // Only `mode=replyall` selects reply-all; every other value falls back to
                // `&reply=true`.
                string replyMode = Request.QueryString["mode"];
                if (replyMode.EqualsInvariant("replyall"))
                    return "&replyall=true";
                return "&reply=true";
            }
        }
        /// <summary>
        /// Gets the ticket ID.
        /// </summary>
        /// <value>The ticket ID.</value>
        public int? TicketID
        {
            get
            {
                // Nullable, so callers can test for an absent ticket ID with `== null`.
                return Request.QueryInt("ticketid");
            }
        }
        /// <summary>
        /// Gets the message ID.
        /// </summary>
        /// <value>The message ID.</value>
        public int? TicketMessageID
        {
            get
            {
                // Nullable like `TicketID`; `btnYes_Click` needs both IDs before it builds a
                // message URL.
                return Request.QueryInt("messageid");
            }
        }
        #endregion
    }
    /// <summary>
    /// Modals for draft Save Confirmation
    /// </summary>
    public class frmDraftSaveConfirmation : CustomPage
    {
        protected ButtonBarIcon btnNo;
        protected ButtonBarIcon btnYes;
        protected SettingsContainer SettingsContainer1;
        protected SettingsHeader txtNote;

        #region Events and Properties
        /// <summary>
        /// Handles the Page_Init event of the Page control.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            btnYes.Click += btnYes_Click;
            base.OnInit(e);
        }
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Message;
            txtNote.Text = GlobalStrings.DraftSavePrompt;
        }
        /// <summary>
        /// Handles the Click event of the Yes control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnYes_Click(object sender, EventArgs e)
        {
            // Hands `true` back through the client `ReturnData` function and then closes the
            // popup. Nothing is saved on the server.
            ScriptManager.RegisterStartupScript(this, GetType(), "ReturnData", "ReturnData(true);ClosePopup(true);", true);
        }
        /// <summary>
        /// Gets the ticket ID.
        /// </summary>
        /// <value>The ticket ID.</value>
        public int? TicketID
        {
            get
            {
                return Request.QueryInt("ticketid");
            }
        }
        /// <summary>
        /// Gets the message ID.
        /// </summary>
        /// <value>The message ID.</value>
        public int? TicketMessageID
        {
            get
            {
                return Request.QueryInt("messageid");
            }
        }
        #endregion
    }

    /// <summary>
    /// All four public fields are set only by the constructor. The argument list reference is
    /// stored as given, so the caller and this object share the same list.
    /// </summary>
    [Serializable]
    public class ManualEventData
    {

        public int ObjectID;
        public EvbeDex.Events.EvreRaEventTypes EventType;
        public string ArgumentHash;
        public List<EvbeDex.Events.EventArgument> Arguments;

        public ManualEventData(int objectID, EvbeDex.Events.EvreRaEventTypes eventType, string argumentHash, List<EvbeDex.Events.EventArgument> arguments)
        {
            ObjectID = objectID;
            EventType = eventType;
            ArgumentHash = argumentHash;
            Arguments = arguments;
        }
    }
    public class frmEditAddress : CustomPage
    {
        protected Label InjectScript;
        protected ButtonBarIcon CancelIcon;
        protected ButtonBarIcon SaveIcon;
        protected SettingsContainer SettingsContainer2;
        protected TextSetting txtAddress;

        protected void Page_Load(object sender, EventArgs e)
        {
            PopupStyle = PopupType.H2cPopup;
            AddNoCacheHeadItems();

            // Only the first source with a non-zero ID is loaded, with ticket taking precedence.
            // For example, `ticketId=0&chatid=9` loads chat 9. The entity is reloaded on every
            // request because the page fields start empty each time.
            if (TheTicket == null && TicketId != 0)
            {
                TheTicket = TicketEntity.GetByTicketID(TicketId);
            }
            else if (TheChat == null && ChatId != 0)
            {
                TheChat = ChatEntity.GetByChatID(ChatId);
            }
            else if (TheCallLog == null && CallLogId != 0)
            {
                TheCallLog = CallLogEntity.GetByCallLogID(CallLogId);
            }

            // The address is copied in only on the first load, so the user's edit survives the
            // save postback.
            if (!IsPostBack)
            {
                Title = GlobalStrings.Email;
                if (TheTicket != null)
                {
                    txtAddress.Text = TheTicket.CustomerEmailAddress;
                }
                else if (TheChat != null)
                {
                    txtAddress.Text = TheChat.CustomerEmailAddress;
                }
                else if (TheCallLog != null)
                {
                    txtAddress.Text = TheCallLog.CustomerEmailAddress;
                }
            }
            // Focus is set on every load, postbacks included.
            txtAddress.Focus();
        }

        /// <summary>
        /// Parses lazily and caches the result. A missing or non-numeric value leaves 0, which is
        /// treated as "no ticket", and parsing is retried on each access while the value is 0.
        /// </summary>
        private int TicketId
        {
            get
            {
                if (_ticketId == 0)
                {
                    string iStr = Request.QueryString["ticketId"];
                    if (iStr != null)
                        int.TryParse(iStr, out _ticketId);
                }
                return _ticketId;
            }
        }

        private int ChatId
        {
            get
            {
                if (_chatId == 0)
                {
                    string iStr = Request.QueryString["chatid"];
                    if (iStr != null)
                        int.TryParse(iStr, out _chatId);
                }
                return _chatId;
            }
        }

        private int CallLogId
        {
            get
            {
                if (_callLogId == 0)
                {
                    string iStr = Request.QueryString["calllogid"];
                    if (iStr != null)
                        int.TryParse(iStr, out _callLogId);
                }
                return _callLogId;
            }
        }

        private int _ticketId;
        private TicketEntity TheTicket;
        private int _chatId;
        private ChatEntity TheChat;
        private int _callLogId;
        private CallLogEntity TheCallLog;

        protected override void OnInit(EventArgs e)
        {
            // Both handlers are attached before `base.OnInit`, ahead of postback event processing.
            SaveIcon.Click += SaveIcon_Click;
            CancelIcon.Click += CancelIcon_Click;
            base.OnInit(e);
        }

        private void SaveIcon_Click(object sender, EventArgs e)
        {
            // Validation runs first. On failure `ResultFailure` is set and the method returns
            // before the close script, so the popup stays open.
            if (TheTicket != null)
            {
                string message = "";
                if (!ValidateRecipients(out message))
                {
                    ResultFailure = message;
                    return;
                }
                // `ValidateRecipients` has already replaced the text with the formatted addresses,
                // so this compares the formatted form against the stored one and saves only when
                // they differ.
                if (TheTicket.CustomerEmailAddress.Trim() != txtAddress.Text.Trim())
                {
                    TheTicket.CustomerEmailAddress = txtAddress.Text.Trim();
                    // The ticket save passes an extra `true` that the chat and call log saves do
                    // not take.
                    TheTicket.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.WebInterface, true);
                }
            }
            else if (TheChat != null)
            {
                string message = "";
                if (!ValidateRecipients(out message))
                {
                    ResultFailure = message;
                    return;
                }
                if (TheChat.CustomerEmailAddress.Trim() != txtAddress.Text.Trim())
                {
                    TheChat.CustomerEmailAddress = txtAddress.Text.Trim();
                    TheChat.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.WebInterface);
                }
            }
            else if (TheCallLog != null)
            {
                string message = "";
                if (!ValidateRecipients(out message))
                {
                    ResultFailure = message;
                    return;
                }
                if (TheCallLog.CustomerEmailAddress.Trim() != txtAddress.Text.Trim())
                {
                    TheCallLog.CustomerEmailAddress = txtAddress.Text.Trim();
                    TheCallLog.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.WebInterface);
                }
            }
            // Reached with no save when no entity was loaded, so the popup still closes.
            InjectScript.Text = "<script language=\"javascript\" type=\"text/javascript\">ClosePopup();</script>";
        }

        private void CancelIcon_Click(object sender, EventArgs e)
        {
            InjectScript.Text = "<script language=\"javascript\" type=\"text/javascript\">ClosePopup();</script>";
        }

        /// <summary>
        /// The failure message starts out tied to the loaded entity type, for example the ticket
        /// address error for a ticket. An empty or department address later overrides it.
        /// </summary>
        public bool ValidateRecipients(out string message)
        {
            if (TheTicket != null)
            {
                message = GlobalStrings.ErrorTicketAddressInvalid;
            }
            else if (TheChat != null)
            {
                message = GlobalStrings.ErrorChatAddressInvalid;
            }
            else if (TheCallLog != null)
            {
                message = GlobalStrings.ErrorCallLogAddressInvalid;
            }
            else
            {
                message = GlobalStrings.EmailInvalid;
            }

            // The trimmed text is normalised once; that formatted string is what gets parsed and,
            // on success, written back.
            string formattedEmails = BridaNix.HelperClasses.Email.MailHelper.FormatEmailAddresses(txtAddress.Text.Trim());
            // When formatting yields nothing, the generic invalid-email message replaces the
            // type-specific one.
            if (formattedEmails.IsNullOrEmpty())
            {
                message = GlobalStrings.EmailInvalid;
                return false;
            }

            var addresses = EvbeDex.Common.Text.EmailParser.GetEmailAddressesFromString(formattedEmails);
            foreach (var address in addresses)
            {
                // A null entry fails with the type-specific message chosen above.
                if (address == null || address.Address == null)
                    return false;

                // Lowercased so the department check compares in one case.
                string email = address.Address.ToLowerInvariant();
                if (email.IsNullOrEmpty())
                    return false;

                // a customer's email address cannot be a department's email
                if (BridaNix.HelperClasses.BusinessLogic.TicketHandling.IsADepartmentEmail(email))
                {
                    // A single department address rejects the whole list, even when the others are
                    // valid.
                    message = GlobalStrings.ErrorTicketAddressIsDepartment;
                    return false;
                }
            }
            // update the string with these formatted addresses
            txtAddress.Text = formattedEmails;
            // Cleared on success so callers never see a leftover error.
            message = string.Empty;
            return true;
        }
    }
}
