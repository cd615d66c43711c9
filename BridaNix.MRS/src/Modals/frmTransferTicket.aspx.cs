/*
 * Dialog page that moves one ticket or a bulk selection of tickets to a chosen department and
 * group, and optionally an agent, with an optional new status, priority, pin flag and note. On
 * every request Page_Load gathers ticket numbers from the ticketnum parameter and from a session
 * array of ticket IDs. On first load it copies a single ticket's placement into the agent
 * selector. SaveButton_Click packs the choices into TicketTransferParameters and either hands them
 * as JSON to a client-side ReturnData callback or runs the transfer on the server, then closes the
 * dialog unless exactly one ticket failed.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using World = BridaNix.Data.World;
using BridaNix.HelperClasses.SessionDataClasses;
using BridaNix.HelperClasses.Tickets;
using BridaNix.MRS.Common;
using BridaNix.MRS.Common.Controls;
using BridaNix.MRS.HelperClasses;
using Newtonsoft.Json;

namespace BridaNix.MRS.Modals
{
    /// <summary>
    /// Transfers tickets to another group or agent
    /// </summary>
    public partial class frmTransferTicket : CustomPage
    {
        /// <summary>
        /// Rebuilt on every request in Page_Load, so SaveButton_Click sees the numbers gathered on
        /// the postback itself; both sources append, and duplicates are not removed.
        /// </summary>
        private readonly List<string> TicketNumbers = new List<string>();

        /// <summary>
        /// Stored in ViewState, so the dictionary survives postbacks of this dialog; it is passed
        /// as it stands into the transfer parameters.
        /// </summary>
        private SerializableDictionary<int, string> ServerNames
        {
            get
            {
                var rawServerNames = ViewState["ServerNames"];
                if (rawServerNames != null)
                {
                    return (SerializableDictionary<int, string>)rawServerNames;
                }

                ViewState["ServerNames"] = new SerializableDictionary<int, string>();
                return new SerializableDictionary<int, string>();
            }
            set
            {
                ViewState["ServerNames"] = value;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The lists are cleared and refilled in OnInit on every request, before posted values
            // are applied, so the selection sent back on a postback can be matched against them.
            txtNewStatus.Items.Clear();
            txtNewStatus.Items.Add(new ListItem(Data.GlobalStrings.Active, ((int)Data.TicketEntity.TicketStatusType.Active).ToString()));
            txtNewStatus.Items.Add(new ListItem(Data.GlobalStrings.Waiting, ((int)Data.TicketEntity.TicketStatusType.Waiting).ToString()));
            txtNewStatus.Items.Add(new ListItem(Data.GlobalStrings.Closed, ((int)Data.TicketEntity.TicketStatusType.Closed).ToString()));
            ddlNewPriority.Items.Clear();
            // The value 0 stands for no change; SaveButton_Click turns it into a null priority.
            ddlNewPriority.Items.Add(Data.GlobalStrings.NoChange, 0);
            ddlNewPriority.Items.Add(Data.GlobalStrings.PriorityLow, (int)Data.TicketEntity.TicketPriorityType.Low);
            ddlNewPriority.Items.Add(Data.GlobalStrings.PriorityNormal, (int)Data.TicketEntity.TicketPriorityType.Normal);
            ddlNewPriority.Items.Add(Data.GlobalStrings.PriorityHigh, (int)Data.TicketEntity.TicketPriorityType.High);
            ddlNewPriority.Items.Add(Data.GlobalStrings.PriorityUrgent, (int)Data.TicketEntity.TicketPriorityType.Urgent);

            agentSelector.ShowServerSelection = true;
            agentSelector.OnActivityCheck += agentSelector_OnActivityCheck;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = Data.GlobalStrings.Transfer;

            // Make sure the user has ticket transfer permissions
            if (!UserHelper.ManagementUser.CanTransfer())
            {
                // This only asks the browser to close the dialog while the page still loads, which
                // is why SaveButton_Click repeats the permission check.
                ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", "ClosePopup();", true);
            }

            txtTransferNote.TextBox.Width = Unit.Percentage(95);

            // Render the blank page to prep the parent page for this dialog
            PopupStyle = BridaNix.MRS.HelperClasses.CustomPage.PopupType.Dialog;

            AddNoCacheHeadItems();

            if (!string.IsNullOrEmpty(Request["ticketnum"]))
            {
                TicketNumbers.Add(Request["ticketnum"]);
            }

            // string.Compare treats a missing bulk parameter as unequal, so only a
            // case-insensitive "true" reads the session array.
            if (string.Compare("true", Request.QueryString["bulk"], StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                // A missing session array gives no bulk tickets. Ticket IDs that no longer resolve
                // are skipped.
                var tns = (int[])Session["--BulkTickets--"] ?? new int[0];
                // Each session entry is a ticket ID and is stored here as that ticket's number.
                foreach (int tn in tns)
                {
                    var ticket = Data.TicketEntity.Get(tn);
                    if (ticket != null)
                    {
                        TicketNumbers.Add(ticket.TicketNumber);
                    }
                }
            }

            // This can be affected if ticket transfers are disabled
            if (!Data.GlobalVariables.EnableCrossInstallTicketTransfers.Value)
            {
                this.SettingsContainer2.MarginTop = true;
            }

            // If this is the first load of the page, pre-select the agent selector to mimic the ticket's current settings
            if (!IsPostBack)
            {
                Data.TicketEntity ticket = null;
                // Pre-selection needs exactly one ticket; for bulk transfers or an unknown ticket
                // number the selector keeps its defaults.
                if (TicketNumbers.Count == 1)
                {
                    ticket = Data.TicketEntity.GetByTicketNumber(TicketNumbers[0]);
                }

                if (ticket != null)
                {
                    // Find the current branch for this dept
                    int? brandID = null;
                    Data.DepartmentEntity dept = Data.DepartmentEntity.Cache.Get(ticket.DepartmentID);
                    if (dept != null)
                    {
                        // ReSharper disable once PossibleNullReferenceException
                        brandID = dept.BrandID;
                    }

                    agentSelector.SelectedBrandID = brandID;
                    agentSelector.SelectedDepartmentID = ticket.DepartmentID;
                    agentSelector.SelectedGroupID = Convert.ToInt32(ticket.GroupID);
                    agentSelector.SelectedAgentID = ticket.UserID;

                    // Pin to agent checkbox
                    chkPinTicket.Checked = ticket.IsPinnedToAgent;
                }
            }
        }

        protected bool agentSelector_OnActivityCheck(Data.UserEntity agent, Data.UsersInGroupEntity uig)
        {
            // Agent is currently active for tickets in the selected group
            return uig.IsActiveForTickets || agent.UserID != uig.UserID;
        }

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            // Transfers are only performed for users with ticket transfer permissions
            if (!UserHelper.ManagementUser.CanTransfer())
            {
                return;
            }

            // Any exception in this block is swallowed by the empty catch below, which leaves
            // InjectScript unset, so the dialog stays open with no message.
            try
            {
                var did = agentSelector.SelectedDepartmentID;
                var gid = agentSelector.SelectedGroupID;
                // Both department and group must be chosen; the agent is optional and is sent as 0
                // when none is selected.
                if (gid == null || did == null)
                {
                    // Validation
                    ResultFailure = Data.Strings.Modals.frmTransferTicket.ErrorSelectGroup;
                    return;
                }

                int selectedTicketPriorityID = 0;
                // A failed parse leaves 0, which, like the no-change item, becomes a null priority
                // below; a selected value of 3 is passed through as 3.
                int.TryParse(ddlNewPriority.SelectedValue, out selectedTicketPriorityID);

                int selectedTicketStatusID = 0;
                // An unparseable status value becomes 0 and is passed on as 0.
                int.TryParse(txtNewStatus.SelectedValue, out selectedTicketStatusID);

                var data = new TicketTransferParameters
                {
                    TargetDepartmentID = did.Value,
                    TargetGroupID = gid.Value,
                    TargetGroupName = agentSelector.SelectedGroupText,
                    TargetAgentName = agentSelector.SelectedAgentText,
                    TargetAID = agentSelector.SelectedAgentID ?? 0,
                    TicketNumbers = TicketNumbers,
                    TicketPriorityID = selectedTicketPriorityID <= 0 ? (int?)null : selectedTicketPriorityID,
                    TicketStatusID = selectedTicketStatusID,
                    ServerID = agentSelector.SelectedServerID,
                    Note = txtTransferNote.Text.Trim(),
                    ServerNames = ServerNames,
                    PinTicket = chkPinTicket.Checked,
                };

                // With tos=true no transfer runs here: the parameters are serialized to JSON,
                // escaped for a JavaScript string literal and passed to a ReturnData function if
                // the page defines one.
                if (IsTransferOnSend)
                {
                    ///serialize and execute the client, using the data
                    InjectScript.Text = "<script type='text/javascript'>" +
                                        "if (ReturnData) { ReturnData('" +
                                        System.Web.HttpUtility.JavaScriptStringEncode(JsonConvert.SerializeObject(data)) +
                                        "'); } setTimeout('ClosePopup();',50);</script>";
                }
                else
                {
                    int ticketErrorCount = 0;
                    // DoTransfer reports the number of tickets that failed through the ref
                    // counter.
                    TicketHelper.DoTransfer(data, ref ticketErrorCount);
                    // Several failures are stored in the session and the dialog still closes;
                    // exactly one failure is shown in the dialog, which stays open; no failures
                    // close it.
                    if (ticketErrorCount > 1)
                    {
                        SessionObjects.TransferTicketErrorMessage = Data.GlobalStrings.TicketTransferError;
                    }
                    else if (ticketErrorCount == 1)
                    {
                        ResultFailure = Data.GlobalStrings.TicketTransferSingleError;
                        return;
                    }

                    // Javascript to refresh parent page and close the window
                    InjectScript.Text = "<script type='text/javascript'>setTimeout('ClosePopup();',50);</script>";
                }
            }
            catch
            {
                // Let the client know the page failed to return a valid session state - do nothing else
            }
        }

        /// <summary>
        /// Controls whether the chosen transfer should be performed on the server, or client.
        /// </summary>
        public bool IsTransferOnSend
        {
            get
            {
                var value = false;
                var valueRaw = Request.QueryString["tos"] ?? "false";
                // A missing tos parameter reads as false, and so does any value bool.TryParse
                // rejects, such as tos=1; both True and true parse as true.
                bool.TryParse(valueRaw, out value);

                return value;
            }
        }
    }
}
