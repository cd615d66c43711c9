/*
 * Renders the current agent's per-group receive settings for tickets and chats as checkboxes on a
 * mobile page, and saves the ticked state back to both services. On the first load,
 * WriteAgentStatusList fetches ticket and chat receiving status, joins them by group id, writes
 * HTML rows into a literal and keeps the listed group ids in view state through GroupIdArr. On a
 * postback the Done button runs btnSave_Click. It fetches fresh status again, reads the posted
 * checkboxes for each stored group id, saves tickets and then chats, and redirects to top
 * navigation only when both saves succeed.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.MRS.Mobile.HelperClasses;
using ChatReceivingStatusInfo = BridaNix.MRS.Services2.svcChats.ReceivingStatusInfo;
using TicketReceivingStatusInfo = BridaNix.MRS.Services2.svcTickets.ReceivingStatusInfo;

namespace BridaNix.MRS.Mobile
{
    public partial class AgentStatus : MobilePage
    {
        #region Properties

        /// <summary>
        /// Holds the group ids listed on the first load, kept in view state so the save postback
        /// knows which checkbox names to read. It returns an empty array when no list was stored,
        /// for example after a failed ticket fetch.
        /// </summary>
        public int[] GroupIdArr
        {
            get
            {
                var viewStateVar = ViewState["GroupIds"];
                if (viewStateVar != null)
                {
                    return (int[])viewStateVar;
                }

                return new int[0];
            }
            set { ViewState["GroupIds"] = value; }
        }


        #endregion

        #region Ctor

        #endregion

        #region Overrides

        protected override void OnInit(EventArgs e)
        {
            btnSave.Click += btnSave_Click;
            Load += Page_Load;
            base.OnInit(e);
        }
        #endregion

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            // Rows are built only on the first request. A postback relies on GroupIdArr from view
            // state rather than rebuilding the list.
            if (!IsPostBack)
            {
                SetBackButtonUrl("Navigation.aspx?level=top");
                SetPageTitle(GlobalStrings.AgentStatus);
                SetControlText();
                WriteAgentStatusList();
            }
        }

        #endregion

        #region Methods

        private void SetControlText()
        {
            btnSave.Text = GlobalStrings.Done;
        }

        /// <summary>
        /// Builds the whole list as one HTML string. Chat status is fetched and indexed first so
        /// each ticket group can look up its chat counterpart. The ticket list decides which groups
        /// appear, so a group that exists only in chat status is never shown.
        /// </summary>
        private void WriteAgentStatusList()
        {
            var sbList = new StringBuilder();

            var ticketArrResult = TicketsService.GetAgentReceivingStatus(CurrentUser.UserName, CurrentUser.Password);
            var chatArrResult = ChatsService.GetAgentReceivingStatus(CurrentUser.UserName, CurrentUser.Password);
            var chatGroupStatusDictionary = new System.Collections.Generic.Dictionary<int, ChatReceivingStatusInfo>();
            // If the chat fetch fails, the failure is reported but the dictionary stays empty.
            // Every ticket group is still listed, with chats shown as N/A.
            if (chatArrResult.Result)
            {
                foreach (var ticketGroupStatus in chatArrResult.ReceivingStatus)
                {
                    // Indexer assignment keeps the last entry when a group id repeats, instead of
                    // throwing as Add would.
                    chatGroupStatusDictionary[ticketGroupStatus.GroupId] = ticketGroupStatus;
                }
            }
            else
            {
                HandleWebServiceFailure(chatArrResult.ResultCode, chatArrResult.Message);
            }
            if (ticketArrResult.Result)
            {
                var grpIdList = new System.Collections.Generic.List<int>();
                foreach (var ticketGroupStatus in ticketArrResult.ReceivingStatus)
                {
                    // A placeholder with GroupId 0 stands for no chat status for this group.
                    // WriteGroupStatus tests that id to choose an N/A row instead of a chat
                    // checkbox.
                    var chatGroupStatus = new ChatReceivingStatusInfo {GroupId = 0, DepartmentId = 0};
                    if (chatGroupStatusDictionary.ContainsKey(ticketGroupStatus.GroupId))
                    {
                        chatGroupStatus = chatGroupStatusDictionary[ticketGroupStatus.GroupId];
                    }
                    WriteGroupStatus(ticketGroupStatus, chatGroupStatus, sbList);
                    grpIdList.Add(ticketGroupStatus.GroupId);
                }
                // Stored only after a successful ticket fetch. For example, tickets for groups 3
                // and 7 store [3, 7], which the save handlers turn into the names
                // chkGroupTickets_3, chkGroupChats_3 and so on.
                GroupIdArr = grpIdList.ToArray();
            }
            else
            {
                HandleWebServiceFailure(ticketArrResult.ResultCode, ticketArrResult.Message);
            }


            // Assigned even after failures, so after a failed ticket fetch the literal is set to
            // an empty string.
            ltrlAgentStatusList.Text = sbList.ToString();
        }

        /// <summary>
        /// Appends one block per group: a heading with department and group, then a list holding a
        /// ticket checkbox row and either a chat checkbox row or a chat row reading N/A. Checkbox
        /// names embed the group id so the save handlers can find them in Request.Form.
        /// </summary>
        private void WriteGroupStatus(TicketReceivingStatusInfo ticketGroupStatus, ChatReceivingStatusInfo chatGroupStatus, StringBuilder sbGroupStatus)
        {
            // The input has no value attribute, so a browser posts a checked box as "on", which is
            // the value the save handlers compare against.
            var ticketCheckboxStr = string.Format("<input type=\"checkbox\" name=\"chkGroupTickets_{0}\" {1} />", ticketGroupStatus.GroupId, ticketGroupStatus.IsReceiving ? "checked" : "False");

            sbGroupStatus.AppendFormat("<span class=\"graytitle\">{0} / {1}</span>", HttpUtility.HtmlEncode(ticketGroupStatus.DepartmentName), HttpUtility.HtmlEncode(ticketGroupStatus.GroupName));
            sbGroupStatus.AppendLine("<ul class=\"pageitem\">");
            AddCheckboxRow(BridaNix.Data.Strings.Mobile.AgentStatus.ReceiveTickets, ticketCheckboxStr, sbGroupStatus);

            if (chatGroupStatus.GroupId != 0)
            {
                var chatCheckboxStr = string.Format("<input type=\"checkbox\" name=\"chkGroupChats_{0}\" {1} />", chatGroupStatus.GroupId, chatGroupStatus.IsReceiving ? "checked" : "False");
                AddCheckboxRow(BridaNix.Data.Strings.Mobile.AgentStatus.ReceiveChats, chatCheckboxStr, sbGroupStatus);
            }
            else
            {
                AddListItemRow(BridaNix.Data.Strings.Mobile.AgentStatus.ReceiveChats, GlobalStrings.NA, sbGroupStatus);
            }
            sbGroupStatus.AppendLine("</ul>");
        }

        private void AddCheckboxRow(string name, string checkboxStr, StringBuilder sbList)
        {

            sbList.AppendFormat("<li class=\"checkbox\"><span class=\"name\">{0}</span>{1}</li>\r\n", name, checkboxStr);
        }

        private void AddListItemRow(string name, string value, StringBuilder sbList)
        {
            sbList.AppendFormat("<li class=\"menu noeffect\"><span class=\"name\">{0}</span><span class=\"comment\">{1}</span></li>\r\n",
                name, value);
        }

        /// <summary>
        /// Tickets are saved before chats; the || short-circuits, so a false from the ticket save
        /// skips the chat save. A saver returns false with the service's error when the service
        /// fails the lookup or refuses the save; the error is shown and the page stays instead of
        /// redirecting.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // errCode and errText hold the output of whichever saver ran last: the ticket saver's
            // when it fails, otherwise the chat saver's.
            int errCode;
            string errText;
            if (!SaveTicketStatus(out errCode, out errText) || !SaveChatStatus(out errCode, out errText))
            {
                HandleWebServiceFailure(errCode, errText);
                return;
            }
            // Reached only when both savers returned true.
            Response.Redirect("Navigation.aspx?level=top");
        }

        /// <summary>
        /// Returns true when the ticket status was saved or there was nothing to save. It returns
        /// false with the service's code and message when fetching or saving fails. It re-fetches
        /// current status so each saved item carries the service's own data, with only IsReceiving
        /// taken from the form.
        /// </summary>
        private bool SaveTicketStatus(out int errorCode, out string errorText)
        {
            errorCode = 0;
            errorText = "";

            var ticketArrResult = TicketsService.GetAgentReceivingStatus(CurrentUser.UserName, CurrentUser.Password);
            if (ticketArrResult.Result)
            {
                var ticketGroupStatusDictionary = new System.Collections.Generic.Dictionary<int, TicketReceivingStatusInfo>();
                foreach (var chatGroupStatus in ticketArrResult.ReceivingStatus)
                {
                    ticketGroupStatusDictionary[chatGroupStatus.GroupId] = chatGroupStatus;
                }
                var statusList = new System.Collections.Generic.List<TicketReceivingStatusInfo>();
                // Only ids stored in GroupIdArr are considered, and only those still present in
                // the fresh fetch are saved. A group missing from either is left untouched.
                foreach (var grpId in GroupIdArr)
                {
                    var chkBoxName = string.Format("chkGroupTickets_{0}", grpId);
                    var val = Request.Form[chkBoxName];
                    if (ticketGroupStatusDictionary.ContainsKey(grpId))
                    {
                        var chatGroupStatus = ticketGroupStatusDictionary[grpId];
                        // Unchecked boxes are not posted, so a null value means off. For example,
                        // with chkGroupTickets_3=on posted and nothing posted for 7, group 3 is
                        // set to receiving and group 7 is not.
                        chatGroupStatus.IsReceiving = val != null && val == "on";
                        statusList.Add(chatGroupStatus);
                    }
                }
                // With no matching groups the set call is skipped and the method still returns
                // true.
                if (statusList.Count > 0)
                {
                    var setResult = TicketsService.SetAgentReceivingStatus(CurrentUser.UserName, CurrentUser.Password, statusList.ToArray());
                    if (!setResult.Result)
                    {
                        errorCode = setResult.ResultCode;
                        errorText = setResult.Message;
                        return false;
                    }
                }
                
            }
            else
            {
                errorCode = ticketArrResult.ResultCode;
                errorText = ticketArrResult.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Follows the same flow as SaveTicketStatus against the chat service, reading
        /// chkGroupChats_ names. A group rendered as N/A posts no chat checkbox. It is saved only
        /// if the fresh chat fetch now contains it, and then it is saved as not receiving.
        /// </summary>
        private bool SaveChatStatus(out int errorCode, out string errorText)
        {
            errorCode = 0;
            errorText = "";

            var chatArrResult = ChatsService.GetAgentReceivingStatus(CurrentUser.UserName, CurrentUser.Password);
            if (chatArrResult.Result)
            {
                var chatGroupStatusDictionary = new System.Collections.Generic.Dictionary<int, ChatReceivingStatusInfo>();
                foreach (var chatGroupStatus in chatArrResult.ReceivingStatus)
                {
                    chatGroupStatusDictionary[chatGroupStatus.GroupId] = chatGroupStatus;
                }
                var statusList = new System.Collections.Generic.List<ChatReceivingStatusInfo>();
                foreach (var grpId in GroupIdArr)
                {
                    var chkBoxName = string.Format("chkGroupChats_{0}", grpId);
                    var val = Request.Form[chkBoxName];
                    if (chatGroupStatusDictionary.ContainsKey(grpId))
                    {
                        var chatGroupStatus = chatGroupStatusDictionary[grpId];
                        chatGroupStatus.IsReceiving = val != null && val == "on";
                        statusList.Add(chatGroupStatus);
                    }
                }
                if (statusList.Count > 0)
                {
                    var setResult = ChatsService.SetAgentReceivingStatus(CurrentUser.UserName, CurrentUser.Password, statusList.ToArray());
                    if (!setResult.Result)
                    {
                        errorCode = setResult.ResultCode;
                        errorText = setResult.Message;
                        return false;
                    }
                }

            }
            else
            {
                errorCode = chatArrResult.ResultCode;
                errorText = chatArrResult.Message;
                return false;
            }
            return true;
        }
        #endregion
    }

}
