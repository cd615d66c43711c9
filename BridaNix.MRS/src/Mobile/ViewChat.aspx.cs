/*
 * Shows one chat read-only on a mobile page. On the first request it sets the title and back link,
 * then builds a header with the customer, chat number, assignment, start time and duration. It
 * then renders the conversation from the chats service as HTML and writes a menu of links to this
 * chat's sub-pages. The assignment text filters the department, group and agent lists by the
 * chat's ids, and it adds a line only for each id that matches.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.MRS.Mobile.HelperClasses;
using System.Text;
using EvbeDex.Web;
using SmarterSite.Data.Upgrade;
using EvbeDex.Common;
using BridaNix.Data;
using BridaNix.MRS.Services2.svcChats;
using BridaNix.MRS.Services2.svcOrganization;

namespace BridaNix.MRS.Mobile
{
    public partial class ViewChat : MobilePage
    {
        #region Events

        #region Init

        protected override void OnInit(EventArgs e)
        {
            Load += Page_Load;
            base.OnInit(e);
        }

        #endregion

        #region Page Load

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                SetPageTitle(Chat.ChatNumber);
                SetBackButtonUrl("ChatNavigation.aspx");
                SetFieldLabels();
                SetChatHeader();
                WriteChatConversation();
                FillViewMenu();
            }
        }

        private void SetFieldLabels()
        {
            lblViewsHeader.Text = GlobalStrings.Views;
        }

        private void SetChatHeader()
        {
            lblCustomerName.Text = String.Format(GlobalStrings.PrefixFormatter, GlobalStrings.CustomerName, HttpUtility.HtmlEncode(Chat.CustomerDisplayName));
            lblChatNumber.Text = String.Format(GlobalStrings.PrefixFormatter, GlobalStrings.ChatNumber,Chat.ChatNumber);

            // Each matched department, group and agent adds one encoded line ending in "<br />";
            // if none match, lblAssignedTo keeps its existing text.
            StringBuilder sbAssignedTo = new StringBuilder();
            var departments = Departments.Where(d => d.ID == Chat.IdDepartment).ToArray();
            if (departments.Length > 0)
                sbAssignedTo.AppendFormat(GlobalStrings.PrefixFormatter + "<br />", GlobalStrings.Department, HttpUtility.HtmlEncode(departments[0].Name));
            // Groups are looked up only within the chat's department, and agents only within its
            // group, so an agent outside that group is not shown.
            var groups = GetGroupsForDepartment(Chat.IdDepartment);
            groups = groups.Where(g => g.ID == Chat.IdGroup).ToArray();
            if (groups.Length > 0)
                sbAssignedTo.AppendFormat(GlobalStrings.PrefixFormatter + "<br />", GlobalStrings.Group, HttpUtility.HtmlEncode(groups[0].Name));
            var agents = GetAgentsForGroup(Chat.IdGroup);
            agents = agents.Where(a => a.ID == Chat.IdAgent).ToArray();
            if (agents.Length > 0)
                sbAssignedTo.AppendFormat(GlobalStrings.PrefixFormatter + "<br />", GlobalStrings.Agent, HttpUtility.HtmlEncode(agents[0].UserName));
            var assignedTo = sbAssignedTo.ToString();
            if (assignedTo.HasValue())
                lblAssignedTo.Text = assignedTo;
            // The start time is stored in UTC and is converted to local time for display.
            var currentTimeZoneStartDate = ToLocalTime(Chat.DateStartedUtc);
            lblStartDate.Text = String.Format(GlobalStrings.PrefixFormatter, GlobalStrings.DateCreated, currentTimeZoneStartDate.ToShortDateAndTimeString());
            // The duration appears only when the end is later than the start; for example, a start
            // at 10:00:00 and an end at 10:05:30 pass a span of 00:05:30 to TimeSpanSecondsOnly.
            if (Chat.DateEndedUtc > Chat.DateStartedUtc)
                lblDuration.Text = String.Format(GlobalStrings.PrefixFormatter, GlobalStrings.Duration, new TimeSpanSecondsOnly(Chat.DateEndedUtc - Chat.DateStartedUtc).ToString());
        }

        private void FillViewMenu()
        {
            var sbMenu = new StringBuilder();
            // Every link carries the chatId, so each sub-page opens on this chat.
            AddNavigationItem(GlobalStrings.CustomFields, String.Format("CustomFields.aspx?chatId={0}", ChatId), sbMenu);
            AddNavigationItem(GlobalStrings.Details, String.Format("ChatDetails.aspx?chatId={0}", ChatId), sbMenu);
            AddNavigationItem(GlobalStrings.Comments, String.Format("ChatComments.aspx?chatId={0}", ChatId), sbMenu);
            AddNavigationItem(GlobalStrings.FilesOneWord, String.Format("ChatFiles.aspx?chatId={0}", ChatId), sbMenu);
            AddNavigationItem(GlobalStrings.TimeLogs, String.Format("TimeLogs.aspx?chatId={0}", ChatId), sbMenu);
            ltrlViews.Text = sbMenu.ToString();
        }

        private void WriteChatConversation()
        {
            var text = ChatsService.GetChatConversation(CurrentUser.UserName, CurrentUser.Password, ChatId);
            // The literal is cleared first, so a failed service call leaves the conversation area
            // empty.
            ltrlChatConversation.Text = "";
            if (text.Result)
            {
                string chat = ChatHelper.GetHtmlFormattedChatText(text.ConversationListing);
                ltrlChatConversation.Text = chat;
            }
            else
                HandleWebServiceFailure(text.ResultCode, text.Message);
        }

        #endregion

        #region PreRender

        #endregion

        private void AddNavigationItem(string text, string url, StringBuilder sbMenu)
        {
            // The href joins the application's virtual path, "Mobile/" and the relative url; text
            // and url are inserted as given.
            sbMenu.AppendFormat("<li class=\"menu\"><a href=\"{0}Mobile/{1}\"><span class=\"name\">{2}</span><span class=\"arrow\"></span></a></li>", WebPath.VirtualAppPath, url, text);
        }

        #endregion

        #region Actions

        #region Click Events
        #endregion

        #region Data Retrieval
        #endregion

        #endregion
    }

}
