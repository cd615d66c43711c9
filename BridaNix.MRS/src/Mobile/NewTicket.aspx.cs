namespace BridaNix.MRS.Mobile
{
    #region Using Directives

    using System;
    using System.Web;
    using System.Web.UI.WebControls;

    using BridaNix.Data;
    using BridaNix.MRS.Services2.svcOrganization;
    using BridaNix.MRS.Services2.svcTickets;

    using EvbeDex.Web;
    #endregion

    /// <summary>
    /// The Mobile New Ticket page.
    /// </summary>
    /// <seealso cref="BridaNix.MRS.Mobile.HelperClasses.MobilePage" />
    public class NewTicket : HelperClasses.MobilePage
    {
        #region Page Controls

        /// <summary>
        /// Holds the btnSendReply button from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.Button btnSendReply;

        /// <summary>
        /// Holds the lblToLabel label from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblToLabel;

        /// <summary>
        /// Holds the txtTo text box from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtTo;

        /// <summary>
        /// Holds the lblSubjectLabel label from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblSubjectLabel;

        /// <summary>
        /// Holds the txtSubject text box from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtSubject;

        /// <summary>
        /// Holds the lblDepartmentLabel label from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblDepartmentLabel;

        /// <summary>
        /// Holds the lblDepartment label from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblDepartment;

        /// <summary>
        /// Holds the lblGroupLabel label from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblGroupLabel;

        /// <summary>
        /// Holds the lblGroup label from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblGroup;

        /// <summary>
        /// Holds the lstAgents drop down list from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList lstAgents;

        /// <summary>
        /// Holds the lblIncomingLabel label from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblIncomingLabel;

        /// <summary>
        /// Holds the chkIncoming check box from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox chkIncoming;

        /// <summary>
        /// Holds the lstStatus drop down list from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList lstStatus;

        /// <summary>
        /// Holds the lblMessageLabel label from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblMessageLabel;

        /// <summary>
        /// Holds the txtMessageBody text box from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtMessageBody;

        #endregion

        #region Fields

        /// <summary>
        /// Holds the cached <see cref="GroupId"/> value
        /// </summary>
        private int _groupId = -1;

        /// <summary>
        /// Holds the cached <see cref="DepartmentId"/> value
        /// </summary>
        private int _departmentId = -1;

        /// <summary>
        /// Caches the signature currently in the editor 
        /// </summary>
        private string _previousSignature;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the group ID
        /// </summary>
        private int GroupId
        {
            get
            {
                // -1 marks an unread value; a missing or unparsable query value also yields -1, so
                // the query is read again on each access.
                if (_groupId == -1)
                {
                    _groupId = Request.QueryInt("groupId") ?? -1;
                }

                return _groupId;
            }
        }

        /// <summary>
        /// Gets the department ID
        /// </summary>
        private int DepartmentId
        {
            get
            {
                if (_departmentId == -1)
                {
                    _departmentId = Request.QueryInt("departmentId") ?? -1;
                }

                return _departmentId;
            }
        }

        /// <summary>
        /// The cached signature
        /// </summary>
        private string PreviousSignature
        {
            get
            {
                if (_previousSignature == null)
                {
                    // Read lazily from ViewState; an absent entry becomes an empty string so
                    // callers never see null.
                    _previousSignature = ((string)ViewState["PreviousSignature"]) ?? "";
                }

                return _previousSignature;
            }

            set
            {
                _previousSignature = value;

                // Written to both the field and ViewState so the value survives a postback.
                ViewState["PreviousSignature"] = value;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>Called when the page is being initialized.</summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnInit(EventArgs e)
        {
            // Hook up the send reply button event
            btnSendReply.Click += btnSendReply_Click;
            Load += new EventHandler(Page_Load);
            base.OnInit(e);
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Controls and lists are filled only on first load; on postback ViewState restores
            // them so the click handler sees the agent's choices.
            if (!IsPostBack)
            {
                SetControlText();
                SetPageTitle(GlobalStrings.Ticket);
                // Back returns to the group picker in new ticket mode.
                SetBackButtonUrl("SelectGroup.aspx?page=newticket");

                // Fill in the information on the left hand side
                // with the information for the group we are 
                // currently adding the ticket to
                SetGroupAndDepartment();

                // Fills the various lists we have (agent, status)
                FillLists();

                // Runs after the lists are filled; it needs DepartmentId and GroupId from the
                // query string.
                TrySetSignature();
            }
        }

        /// <summary>
        /// Handles the Click event of the btnSendReply control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnSendReply_Click(object sender, EventArgs e)
        {
            int assignedAgentID = -1;
            // Every listed field must be non-blank after trimming, and the agent value must parse
            // as an int; "-1" from the auto assign entry parses and passes.
            bool validatedFilled = lstAgents.SelectedItem != null && int.TryParse(lstAgents.SelectedValue, out assignedAgentID) && txtMessageBody.Text.HasValueTrimmed() && txtSubject.Text.HasValueTrimmed()
                && lstStatus.SelectedValue.HasValueTrimmed() && txtTo.Text.HasValueTrimmed();

            // If validation fails then don't continue
            if (!validatedFilled)
            {
                ResultFailure = GlobalStrings.OneOrMoreRequiredFieldsNotFilledOut;
                return;
            }

            // The last argument is the inverse of the incoming box, so an unchecked box sends
            // true; status is not passed here and is applied after the ticket exists.
            StringRequestResult createTicketResult = TicketsService.CreateTicket(CurrentUser.UserName, CurrentUser.Password, DepartmentId, GroupId, assignedAgentID, txtTo.Text, txtSubject.Text,
                txtMessageBody.Text, false, true, !chkIncoming.Checked);
            if (!createTicketResult.Result)
            {
                HandleWebServiceFailure(createTicketResult.ResultCode, createTicketResult.Message);
                return;
            }

            var newTicketId = createTicketResult.RequestResult;

            // Also need to set Status and because the Web Service on the createTicket Call cant accept the TicketStatusSelection
            var properties = new string[] { };
            // Only the three values added in FillStatusList map to a status; any other value
            // leaves properties empty and the follow-up call is skipped.
            switch (lstStatus.SelectedItem.Value)
            {
                case "active":
                    properties = new[] { "ticketstatusid=1" };
                    break;

                case "waiting":
                    properties = new[] { "ticketstatusid=2" };
                    break;

                case "closed":
                    properties = new[] { "ticketstatusid=3" };
                    break;
            }

            if (properties.Length > 0)
            {
                // The ticket already exists at this point, so a failure here reports an error
                // while the ticket stays with whatever status the create call gave it.
                var preferencesSetResult = TicketsService.SetTicketProperties(CurrentUser.UserName, CurrentUser.Password, newTicketId, properties);
                if (!preferencesSetResult.Result)
                {
                    HandleWebServiceFailure(preferencesSetResult.ResultCode, preferencesSetResult.Message);
                    return;
                }
            }

            // Get the ticket information
            TicketInfo ticketInfo = GetTicketInfo(newTicketId);

            // Redirect to ViewTicket.aspx for the ticket
            if (ticketInfo.ID > 0)
            {
                // No redirect happens when the ID is not positive, so the agent stays on this
                // page.
                Response.Redirect($"ViewTicket.aspx?TicketID={ticketInfo.ID}");
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Writes the text for labels, buttons etc.
        /// </summary>
        private void SetControlText()
        {
            // To
            lblToLabel.Text = GlobalStrings.To;
            txtTo.Attributes["placeholder"] = GlobalStrings.To;

            // Subject
            lblSubjectLabel.Text = GlobalStrings.Subject;
            txtSubject.Attributes["placeholder"] = GlobalStrings.Subject;

            // Incoming
            lblIncomingLabel.Text = Strings.Mobile.NewTicket.IncomingTicket;

            // Message
            lblMessageLabel.Text = GlobalStrings.Message;

            // Done button
            btnSendReply.Text = GlobalStrings.Done;

            // Set department text
            lblDepartmentLabel.Text = GlobalStrings.Department;

            // Set group text
            lblGroupLabel.Text = GlobalStrings.Group;
        }

        /// <summary>
        /// Fills in the information on the left hand side
        /// with the information for the group we are 
        /// currently sending to
        /// </summary>
        private void SetGroupAndDepartment()
        {
            // Get the department information
            DepartmentInfo departmentInfo = GetDepartment(DepartmentId);

            // Get group information
            GroupInfo groupInfo = GetGroup(GroupId);

            // Write out the text for the two labels
            lblDepartment.Text = Server.HtmlEncode(departmentInfo.Name);
            // Names are HTML encoded because label text is rendered as is.
            lblGroup.Text = Server.HtmlEncode(groupInfo.Name);
        }

        /// <summary>
        /// Fills the various lists we have (agent, status)
        /// </summary>
        private void FillLists()
        {
            FillStatusList();
            FillAgentList();
        }

        /// <summary>
        /// Fills the status list
        /// </summary>
        private void FillStatusList()
        {
            lstStatus.Items.Add(new System.Web.UI.WebControls.ListItem(GlobalStrings.Active, "active"));
            lstStatus.Items.Add(new System.Web.UI.WebControls.ListItem(GlobalStrings.Waiting, "waiting"));
            lstStatus.Items.Add(new System.Web.UI.WebControls.ListItem(GlobalStrings.Closed, "closed"));
        }

        /// <summary>
        /// Classes responsible for populating the Assign To Drop Down List with agent records
        /// </summary>
        private void FillAgentList()
        {
            // The auto assign entry is always first and carries "-1", which is sent to the service
            // as the assigned agent.
            lstAgents.Items.Add(GlobalStrings.AutoAssign, "-1");
            AgentInfo[] agents = GetAgentsForGroup(GroupId);
            foreach (AgentInfo agent in agents)
            {
                lstAgents.Items.Add(string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.Agent, agent.UserName), agent.ID.ToString());
            }
        }

        /// <summary>
        /// Tries to replace the previous signature with the new signature and set the ticket editors text 
        /// to the new editor text.
        /// </summary>
        private void TrySetSignature()
        {
            // Default signature
            var newSignature = "";

            // Get the current signature
            StringRequestResult currentSignatureResult = TicketsService.GetAgentsSignature(CurrentUser.UserName, CurrentUser.Password, DepartmentId, GroupId, true);
            // On failure the message body and the stored signature are left as they were.
            if (!currentSignatureResult.Result)
            {
                return;
            }

            newSignature = currentSignatureResult.RequestResult;

            // Get the ticket text
            var messageText = txtMessageBody.Text;

            // If the signature contains text then replace or add it to the message field
            if (PreviousSignature.HasValue())
            {
                // signatureReplaced is true when the message still holds text once the old
                // signature is removed, meaning the old signature sat alongside other text.
                var signatureReplaced = true;

                // Try to replace the text
                signatureReplaced = messageText.Replace(PreviousSignature, "").Trim().HasValue();
                // Every occurrence of the old signature is swapped for the new one; if the old one
                // is absent the message is unchanged.
                messageText = messageText.Replace(PreviousSignature, newSignature);

                // If the signature was not replaced; add the signature
                if (!signatureReplaced)
                {
                    // When the message held only the old signature, a leading line break keeps the
                    // new signature off the first line.
                    messageText = $"\r\n{messageText}";
                }
            }
            else
            {
                // If the text has no previous signature
                messageText = $"{messageText}\r\n\r\n\r\n{newSignature}";
            }

            // Set the ticket text & save the signature
            txtMessageBody.Text = messageText;
            // Stored in ViewState so a later call can find and replace this exact text.
            PreviousSignature = newSignature;
        }
        #endregion
    }
}
