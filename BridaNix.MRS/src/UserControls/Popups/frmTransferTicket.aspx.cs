/*
 * A popup page that moves one or more tickets to a chosen group, and optionally to an agent, while
 * setting a new status and optionally adding a transfer note. Page_Load rebuilds the ticket list
 * on every request from the ticketnum request value and, in bulk mode, from ticket IDs held in
 * session. OnInit fills the status choices and wires the group dropdown so that changing it
 * refills the agent list. On save, each ticket goes through DoSingleTicketTransfer inside one
 * impersonation scope, and the failures are counted. The page then either shows an error or emits
 * script that stores the last ticket number on the popup window and closes it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;

using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.SessionDataClasses;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using BridaNix.Business.Tickets;

namespace BridaNix.MRS.UserControls.Popups
{
    /// <summary>
    /// Page for transfering a ticket
    /// </summary>
    public partial class frmTransferTicket : CustomPage
    {
        /// <summary>
        /// This list is not kept between requests. Page_Load refills it before any click handler
        /// runs, so SaveButton_Click sees the same tickets. Nothing removes duplicates, so a
        /// ticketnum that is also among the bulk tickets is listed and transferred twice.
        /// </summary>
        private readonly List<string> TicketNumbers = new List<string>();

        /// <summary>
        /// Handles the Init event of the Page control.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // AutoPostBack makes a group change post back at once, so the handler can rebuild the
            // agent list for the new group.
            ddlTransferToGroup.AutoPostBack = true;
            ddlTransferToGroup.SelectedIndexChanged += new EventHandler(ddlTransferToGroup_SelectedIndexChanged);
            txtNewStatus.Items.Clear();
            // Each item's value is the status enum's integer as a string. DoSingleTicketTransfer
            // parses it back with Int32.Parse and compares it with ticket.TicketStatusID.
            txtNewStatus.Items.Add(new ListItem(GlobalStrings.Active, ((int)TicketStatusEntity.TicketStatusTypes.Open).ToString()));
            txtNewStatus.Items.Add(new ListItem(GlobalStrings.Waiting, ((int)TicketStatusEntity.TicketStatusTypes.WaitingForCustomer).ToString()));
            txtNewStatus.Items.Add(new ListItem(GlobalStrings.Closed, ((int)TicketStatusEntity.TicketStatusTypes.Closed).ToString()));
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            txtTransferNote.TextBox.Width = Unit.Percentage(95);
            PopupStyle = PopupType.Large;
            AddNoCacheHeadItems();

            // Request[...] searches the query string, form, cookies and server variables, so
            // ticketnum may arrive by any of these.
            if (!String.IsNullOrEmpty(Request["ticketnum"]))
                TicketNumbers.Add(Request["ticketnum"]);

            if (String.Compare(Request.QueryString["bulk"], "true", true, CultureInfo.InvariantCulture) == 0)
            {
                // Bulk mode reads ticket IDs that another page put in session; a missing key gives
                // no bulk tickets. IDs that no longer resolve to a ticket are skipped without any
                // message.
                int[] ticketIds = (int[])Session["--BulkTickets--"] ?? new int[0];

                foreach (int ticketId in ticketIds)
                {
                    TicketEntity ticket = TicketEntity.Get(ticketId);
                    if (ticket != null)
                    {
                        TicketNumbers.Add(ticket.TicketNumber);
                    }
                }
            }

            // Groups are built only on the first request, so a postback does not reset the user's
            // group choice. The handler is called directly with null arguments to fill agents for
            // the preselected group.
            if (!IsPostBack)
            {
                LoadGroups();
                ddlTransferToGroup_SelectedIndexChanged(null, null);

                ddlTransferToGroup.Focus();
            }
        }

        /// <summary>
        /// Loads the groups that this can transfer to.
        /// </summary>
        private void LoadGroups()
        {
            int currentGroupID = 0;
            // Only the first ticket's group is preselected. In bulk mode, tickets in other groups
            // do not affect the preselection.
            if (TicketNumbers.Count >= 1)
                currentGroupID = TicketEntity.GetByTicketNumber(TicketNumbers[0]).GroupID;

            ddlTransferToGroup.Items.Clear();
            // The empty value marks "no group". SaveButton_Click's TryParse turns it into 0 and
            // shows ErrorSelectGroup.
            ddlTransferToGroup.Items.Add(new ListItem(Strings.UserControls.Popups.frmTransferTicket.SelectGroup, ""));

            List<DepartmentEntity> allDepartments = DepartmentCache.GetAll();
            List<GroupEntity> allGroups = GroupCache.GetAll();
            // Departments drive the outer order, and groups follow allGroups order within each
            // department. For example, a department "Sales" with a group "Tier 1" and ID 7 gives
            // the label "Sales / Tier 1" and the value "7".
            foreach (DepartmentEntity department in allDepartments)
            {
                if (!department.IsInternal && !department.IsDeleted)
                {
                    foreach (GroupEntity group in allGroups)
                    {
                        if (!group.IsInternal && !group.IsDeleted && group.DepartmentID == department.DepartmentID)
                        {
                            ListItem item = new ListItem(string.Format("{0} / {1}", TranslationHelper.GetTranslation(department.DisplayName), TranslationHelper.GetTranslation(group.GroupName)), group.GroupID.ToString());
                            if (group.GroupID == currentGroupID)
                                item.Selected = true;
                            ddlTransferToGroup.Items.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the ddlGroups control. This loads the agents for the selected group.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void ddlTransferToGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The previous agent is remembered so that, after the rebuild, the same agent stays
            // selected if they also belong to the new group.
            string prev = ddlTransferToAgent.SelectedValue;

            ddlTransferToAgent.Items.Clear();
            // An empty value means auto-assign. SaveButton_Click maps it to agentId 0.
            ddlTransferToAgent.Items.Add(new ListItem(GlobalStrings.AutoAssign, ""));

            // With no group chosen, only the auto-assign entry remains.
            if (String.IsNullOrEmpty(ddlTransferToGroup.SelectedValue))
                return;

            Dictionary<int, UserEntity> roleLookup = UserCache.GetDictionaryByRoleID(RoleEntity.Role_Agent);
            List<UserInGroupEntity> assignments = UserInGroupCache.GetByGroupID(Int32.Parse(ddlTransferToGroup.SelectedValue));
            List<UserEntity> agents = new List<UserEntity>();
            UserEntity agent;
            foreach (UserInGroupEntity uig in assignments)
            {
                // Only users found in the agent-role dictionary are kept. The Contains check stops
                // a user who has several assignment rows in this group from being listed twice.
                if (roleLookup.TryGetValue(uig.UserID, out agent) && !agents.Contains(agent))
                    agents.Add(agent);
            }
            // The order comes from UserEntity's own comparison.
            agents.Sort();

            foreach (UserEntity user in agents)
            {
                // Deleted users and the queue user are never offered as targets.
                if (!user.IsDeleted && user.UserID != UserEntity.User_Queue)
                {
                    string displayName = user.DisplayName;
                    // If any of this user's rows in the group is inactive for tickets, the label
                    // gets the Inactive suffix, but the agent can still be selected.
                    foreach (UserInGroupEntity uig in assignments)
                    {
                        if (uig.IsActiveForTickets == false && user.UserID == uig.UserID)
                        {
                            displayName += " " + Strings.UserControls.Popups.frmTransferTicket.Inactive;
                            break;
                        }
                    }

                    ListItem thisItem = new ListItem(displayName, user.UserID.ToString());
                    if (user.UserID.ToString() == prev)
                        thisItem.Selected = true;
                    ddlTransferToAgent.Items.Add(thisItem);
                }
            }
        }

        /// <summary>
        /// Handles the save button click.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>        
        protected void SaveButton_Click(object sender, EventArgs e)
        {
            int groupId;
            // TryParse leaves groupId at 0 for an empty or non-numeric value, which the check
            // below rejects.
            Int32.TryParse(ddlTransferToGroup.SelectedValue, out groupId);
            int agentId = 0;
            if (ddlTransferToAgent.SelectedValue.Length > 0)
                agentId = Convert.ToInt32(ddlTransferToAgent.SelectedValue);

            if (groupId == 0)
            {
                ResultFailure = Strings.UserControls.Popups.frmTransferTicket.ErrorSelectGroup;
                return;
            }

            String lastTicketTransferred = "";
            int changeStatusErrors = 0;

            // The using block disposes the impersonation after the loop even if an exception
            // escapes. DoSingleTicketTransfer already turns its own exceptions into failure
            // results.
            using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
            {
                foreach (string ticketNumber in TicketNumbers)
                {
                    // The checkbox part of the status control decides whether each ticket is
                    // pinned to the chosen agent.
                    if (DoSingleTicketTransfer(agentId, groupId, ticketNumber, txtNewStatus.Checked).ChangeStatusError)
                        changeStatusErrors++;

                    // This is recorded whether or not the ticket's transfer failed.
                    lastTicketTransferred = ticketNumber;
                }
            }

            // Three failures store a message in session and still close the popup. Exactly one
            // failure shows an error in the popup and keeps it open, even though the other tickets
            // were already transferred. Zero failures simply close the popup.
            if (changeStatusErrors > 1)
                SessionObjects.TransferTicketErrorMessage = GlobalStrings.TicketTransferError;
            else if (changeStatusErrors == 1)
            {
                ResultFailure = GlobalStrings.TicketTransferSingleError;
                return;
            }

            // JavaScriptStringEncode makes the ticket number safe inside the quoted script string.
            // The try/catch lets the popup still close when the window element cannot be reached,
            // and the close runs after a 50 ms delay.
            InjectScript.Text = "<script>try { $(GetRadWindow().element).val('" + HttpUtility.JavaScriptStringEncode(lastTicketTransferred) + "'); } catch (err) { } setTimeout('ClosePopup();',50);</script>";
        }

        #region DoSingleTicketTransfer()
        /// <summary>
        /// Performs single ticket transfer and returns result using TransferResult struct
        /// </summary>
        /// <param name="pinTicket">If True, ticket will be pinned to the agent</param>
        private TransferResult DoSingleTicketTransfer(int targetAgentID, int targetGroupID, string ticketNumber, bool pinTicket)
        {
            TicketEntity ticket;
            int ticketAssignedAgentId;
            bool needSave = false;

            try
            {
                // Any exception from here on, such as a ticket that cannot be found or a failing
                // save, is caught below and reported as ChangeStatusError. Callers therefore
                // cannot tell a status failure apart from any other failure.
                ticket = TicketEntity.GetByTicketNumber(ticketNumber);
                // The agent is captured before the transfer so the end of the method can tell
                // whether the assignment changed.
                ticketAssignedAgentId = ticket.UserID;
                needSave = false;
                // The status is changed only when it differs from the current one. If the change
                // is refused, the early return skips the note and the transfer for this ticket.
                if (ticket.TicketStatusID != Int32.Parse(txtNewStatus.SelectedValue))
                {
                    if (!ticket.ChangeStatus(Int32.Parse(txtNewStatus.SelectedValue), TicketEntity.StatusChangeType.Machine))
                        return new TransferResult { ChangeStatusError = true };

                    needSave = true;
                }

                if (txtTransferNote.Text.Trim().Length > 0)
                {
                    // ToLowerInvariant makes the check case-insensitive. When the value is "true",
                    // the note is queued in TicketNoteCollection instead of being written as a
                    // comment now.
                    var storeInSess = (Request.QueryString["storeInSess"] != null) ? Request.QueryString["storeInSess"].ToLowerInvariant() : string.Empty;
                    if (storeInSess.EqualsInvariant("true"))
                    {
                        TicketNoteCollection.Add(new TicketNote
                        {
                            TicketID = ticket.TicketID,
                            UserID = UserHelper.ManagementUser.UserID,
                            Type = CommentTypeEntity.CommentTypes.TransferNote,
                            Note = txtTransferNote.Text
                        });
                    }
                    else
                    {
                        TicketHandling.AddComment(ticket.TicketID, UserHelper.ManagementUser.UserID, CommentTypeEntity.CommentTypes.TransferNote, txtTransferNote.Text);
                    }
                }

                // perform the actual transfer
                GroupEntity targetGroup = GroupCache.Get(targetGroupID);
                // The department passed in comes from the target group, not from the ticket.
                TicketAssignments.TransferTicket(ticket,
                    UserHelper.ManagementUser.UserID, targetGroup.DepartmentID, targetGroupID, targetAgentID,
                    InterfaceUsedTypes.AgentWebInterface, null);

                // Pinning happens only for a real agent. Auto-assign (0) and the queue user are
                // never pinned.
                if (pinTicket && targetAgentID != 0 && targetAgentID != UserEntity.User_Queue)
                {
                    ticket.IsPinnedToAgent = true;
                    needSave = true;
                }

                if (needSave) //targetAgentID has already been set to the ticket entity above
                    ticket.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);

                // A forward notice goes out only when the assignee changed. For example, agent 12
                // to 15 sends one, while 12 to 12 sends none.
                if (ticket.UserID != ticketAssignedAgentId)
                    TicketHandling.SendForwardToAgent(ticket);
            }
            catch
            {
                return new TransferResult() { ChangeStatusError = true };
            }
            return new TransferResult() { ChangeStatusError = false };
        }
        #endregion

        #region struct TransferResult
        /// <summary>
        /// The result carries only the failure flag that SaveButton_Click counts.
        /// </summary>
        private struct TransferResult
        {
            public bool ChangeStatusError { get; set; }
        }
        #endregion
    }
}
