/*
 * Serves as the shared base for the mobile pages. It creates web-service proxies on first use,
 * reads the ticket and chat IDs from the query string, keeps the signed-in mobile user in session
 * state, and loads ticket, chat, department and custom-field data when first asked for. Each
 * service call passes the current user's name and password, and a failed result goes to
 * HandleWebServiceFailure, which by default shows the message through the master page's failure
 * text. OnInit checks for enterprise functionality on every page except the license error page; if
 * it is missing, OnInit logs the user out and redirects. Helpers also set the master page's title
 * and back button, convert times through the user's time zone converter, and round-trip strings
 * through Base64.
 */
using BridaNix.HelperClasses;
using BridaNix.MRS.MasterPages;
using System;
using System.Collections.Generic;
using EvbeDex.Web;
using System.Linq;
using System.Web;
using System.Web.UI;
using BridaNix.MRS.Services2;

namespace BridaNix.MRS.Mobile.HelperClasses
{
    /// <summary>
    /// The license check lives in OnInit, so a derived page that overrides OnInit reaches it only
    /// by calling base.OnInit, as TicketDelete does after wiring its handlers.
    /// </summary>
    public class MobilePage : System.Web.UI.Page
    {
        /// <summary>
        /// Both IDs use -1 to mean "not yet read from the query string"; after the first read they
        /// hold the parsed value or 0.
        /// </summary>
        private int _ticketId = -1;
        private int _chatId = -1;

        /// <summary>
        /// Each proxy is created by its property on first use and reused for the rest of the
        /// request, since a page instance serves one request.
        /// </summary>
        private svcTickets _ticketsService;
        private svcChats _chatsService;
        private svcOrganization _organizationService;
        private svcProductInfo _productInfoService;

        private MobileUserEntity _currentUser;

        /// <summary>
        /// Each flag is set by a successful load or an assignment; a failed load leaves it false,
        /// so the next access calls the service again.
        /// </summary>
        private bool _ticketSet;
        private svcTickets.TicketInfo _ticket;

        private bool _chatSet;
        private svcChats.ChatInfo _chat;

        private bool _departmentsSet;
        /// <summary>
        /// Starts as an empty array, so Departments returns an empty array rather than null when
        /// the first load fails.
        /// </summary>
        private svcOrganization.DepartmentInfo[] _departments = new svcOrganization.DepartmentInfo[0];

        /// <summary>
        /// Stays null until the first successful load; CustomFieldsDict treats null as "not
        /// loaded".
        /// </summary>
        private Dictionary<int, svcOrganization.CustomFieldInfo> _customFieldDict;

        protected svcTickets TicketsService
        {
            get
            {
                if (_ticketsService == null)
                {
                    _ticketsService = new svcTickets();
                }

                return _ticketsService;
            }
        }

        protected svcChats ChatsService
        {
            get
            {
                if (_chatsService == null)
                {
                    _chatsService = new svcChats();
                }

                return _chatsService;
            }
        }

        protected svcOrganization OrganizationService
        {
            get
            {
                if (_organizationService == null)
                {
                    _organizationService = new svcOrganization();
                }

                return _organizationService;
            }
        }

        protected svcProductInfo ProductInfoService
        {
            get
            {
                if (_productInfoService == null)
                {
                    _productInfoService = new svcProductInfo();
                }

                return _productInfoService;
            }
        }

        /// <summary>
        /// Write-only: the message goes to whichever of the two mobile master pages hosts the page,
        /// and is dropped silently under any other master.
        /// </summary>
        public string ResultSuccess
        {
            set
            {
                if (Master is MobileMain)
                {
                    ((MobileMain)Master).ResultSuccess = value;
                }
                else if (Master is MobileLogin)
                {
                    ((MobileLogin)Master).ResultSuccess = value;
                }
            }
        }

        /// <summary>
        /// Routed the same way as ResultSuccess; HandleWebServiceFailure reports through this
        /// setter by default.
        /// </summary>
        public string ResultFailure
        {
            set
            {
                if (Master is MobileMain)
                {
                    ((MobileMain)Master).ResultFailure = value;
                }
                else if (Master is MobileLogin)
                {
                    ((MobileLogin)Master).ResultFailure = value;
                }
            }
        }

        public int TicketId
        {
            get
            {
                // Example: "?TicketId=42" gives 42. A missing key is read as "0", and a
                // non-numeric value such as "abc" fails TryParse, so both give 0.
                if (_ticketId == -1)
                {
                    var strTicketId = (Request.QueryString["TicketId"] ?? "0");
                    if (!int.TryParse(strTicketId, out _ticketId))
                    {
                        _ticketId = 0;
                    }
                }

                return _ticketId;
            }
        }

        public int ChatId
        {
            get
            {
                if (_chatId == -1)
                {
                    var strChatId = (Request.QueryString["ChatId"] ?? "0");
                    if (!int.TryParse(strChatId, out _chatId))
                    {
                        _chatId = 0;
                    }
                }

                return _chatId;
            }
        }

        public MobileUserEntity CurrentUser
        {
            get
            {
                // The session copy outlives the request, so UserHelper.CurrentUser is consulted
                // only when the session holds nothing, and its result is stored there for later
                // requests.
                if (_currentUser == null)
                {
                    var value = Session["MobileCurrentUser"];
                    if (value == null)
                    {
                        _currentUser = UserHelper.CurrentUser;
                        Session["MobileCurrentUser"] = _currentUser;
                    }
                    else
                    {
                        _currentUser = (MobileUserEntity)value;
                    }
                }

                return _currentUser;
            }
            // Setting null clears the session entry, so the next read falls back to
            // UserHelper.CurrentUser; OnInit does this on a license failure.
            set
            {
                _currentUser = value;
                Session["MobileCurrentUser"] = _currentUser;
            }
        }

        public svcTickets.TicketInfo Ticket
        {
            get
            {
                // Loads the ticket named by TicketId with the current user's credentials. On
                // failure the message is reported, the field is returned unchanged, and the next
                // access retries the call.
                if (!_ticketSet)
                {
                    var ticketInfoResult = TicketsService.GetTicketInfo(CurrentUser.UserName, CurrentUser.Password, TicketId);
                    if (ticketInfoResult.Result)
                    {
                        _ticket = ticketInfoResult.Ticket;
                        _ticketSet = true;
                    }
                    else
                    {
                        HandleWebServiceFailure(ticketInfoResult.ResultCode, ticketInfoResult.Message);
                    }
                }

                return _ticket;
            }
            // Assigning marks the ticket as loaded, so later reads return this value without
            // calling the service.
            set
            {
                _ticket = value;
                _ticketSet = true;
            }
        }

        public svcChats.ChatInfo Chat
        {
            get
            {
                // Follows the same pattern as Ticket, keyed by ChatId.
                if (!_chatSet)
                {
                    var chatInfoResult = ChatsService.GetChatInfo(CurrentUser.UserName, CurrentUser.Password, ChatId);
                    if (chatInfoResult.Result)
                    {
                        _chat = chatInfoResult.Chat;
                        _chatSet = true;
                    }
                    else
                    {
                        HandleWebServiceFailure(chatInfoResult.ResultCode, chatInfoResult.Message);
                    }
                }

                return _chat;
            }
            set
            {
                _chat = value;
                _chatSet = true;
            }
        }

        protected svcOrganization.DepartmentInfo[] Departments
        {
            get
            {
                // GetDepartment filters this list, so repeated lookups in one request call the
                // service only until the first success.
                if (!_departmentsSet)
                {
                    var departmentInfoArrayResult = OrganizationService.GetAllDepartments(CurrentUser.UserName, CurrentUser.Password);
                    if (departmentInfoArrayResult.Result)
                    {
                        _departments = departmentInfoArrayResult.Departments;
                        _departmentsSet = true;
                    }
                    else
                    {
                        HandleWebServiceFailure(departmentInfoArrayResult.ResultCode, departmentInfoArrayResult.Message);
                    }
                }

                return _departments;
            }
        }

        /// <summary>
        /// Maps each custom field's ID to its info.
        /// </summary>
        protected Dictionary<int, svcOrganization.CustomFieldInfo> CustomFieldsDict
        {
            get
            {
                if (_customFieldDict == null)
                {
                    var customFieldInfoArrayResult = OrganizationService.GetAllCustomFields(CurrentUser.UserName, CurrentUser.Password);
                    // Like the other lookups, only a successful result is cached. ToDictionary throws if
                    // two fields share an ID.
                    if (!customFieldInfoArrayResult.Result)
                    {
                        HandleWebServiceFailure(customFieldInfoArrayResult.ResultCode, customFieldInfoArrayResult.Message);
                        return new Dictionary<int, svcOrganization.CustomFieldInfo>();
                    }
                    _customFieldDict = customFieldInfoArrayResult.CustomFields.ToDictionary(f => f.ID, f => f);
                }

                return _customFieldDict;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // The license error page itself is exempt; checking it too would redirect it to itself
            // on every request.
            if (!Request.Url.AbsolutePath.ContainsInvariant("LicenseError.aspx"))
            {
                var productResult = ProductInfoService.GetFunctionalityInfo();
                // A failed call is treated the same as missing enterprise functionality: both
                // clear the cached user, log out and redirect.
                if (!productResult.Result || productResult.HasEnterpriseFunctionality == false)
                {
                    CurrentUser = null;
                    UserHelper.Logout();
                    // Passing true ends the response, so base.OnInit and the rest of the page
                    // lifecycle do not run after the redirect.
                    Response.Redirect(WebPath.VirtualAppPath + "Mobile/LicenseError.aspx", true);
                }
            }
            
            base.OnInit(e);
        }

        /// <summary>
        ///  This is primarily to setup and control the mobile masterpage through the page.
        /// </summary>
        public void SetPageTitle(string pageTitle)
        {
            SetPageTitle(pageTitle, "main");
        }

        /// <summary>
        /// Only "main" and "login" are handled; any other value changes nothing. The title is
        /// HTML-encoded before it is set, and the cast throws InvalidCastException if the master is
        /// not the matching type.
        /// </summary>
        public void SetPageTitle(string pageTitle, string masterPage)
        {
            switch (masterPage)
            {
                case "main":
                    ((MobileMain)Master).PageTitleText = HttpUtility.HtmlEncode(pageTitle);
                    break;
                case "login":
                    ((MobileLogin)Master).PageTitleText = HttpUtility.HtmlEncode(pageTitle);
                    break;
            }
        }

        /// <summary>
        /// The cast throws if the page's master is not MobileMain.
        /// </summary>
        public void SetBackButtonUrl(string backButtonUrl)
        {
            ((MobileMain)Master).BackButtonUrl = backButtonUrl;
        }

        /// <summary>
        /// Unlike Departments, this calls the service on every use. A failure is reported and
        /// yields an empty array.
        /// </summary>
        public svcOrganization.GroupInfo[] GetGroupsForDepartment(int departmentId)
        {
            var groupArrayResult = OrganizationService.GetGroupsForDepartment(CurrentUser.UserName, CurrentUser.Password, departmentId);
            if (!groupArrayResult.Result)
            {
                HandleWebServiceFailure(groupArrayResult.ResultCode, groupArrayResult.Message);
                return new svcOrganization.GroupInfo[0];
            }

            return groupArrayResult.Groups;
        }

        /// <summary>
        /// Works like GetGroupsForDepartment, for the agents of one group.
        /// </summary>
        public svcOrganization.AgentInfo[] GetAgentsForGroup(int groupId)
        {
            var agentArrayResult = OrganizationService.GetAgentsForGroup(CurrentUser.UserName, CurrentUser.Password, groupId);
            if (!agentArrayResult.Result)
            {
                HandleWebServiceFailure(agentArrayResult.ResultCode, agentArrayResult.Message);
                return new svcOrganization.AgentInfo[0];
            }

            return agentArrayResult.Agents;
        }

        /// <summary>
        /// Returns the first department with a matching ID from the cached list. If none matches,
        /// or the list could not be loaded, it returns a placeholder with ID 0 and an empty name.
        /// </summary>
        public svcOrganization.DepartmentInfo GetDepartment(int departmentId)
        {
            var departments = Departments.Where(d => d.ID == departmentId).ToArray();
            if (departments.Length > 0)
            {
                return departments[0];
            }

            return new svcOrganization.DepartmentInfo
                       {
                           ID = 0,
                           Name = ""
                       };
        }

        /// <summary>
        /// Fetches every group on each call and filters locally, with no caching. A missing ID and
        /// a failed call both return the ID 0 placeholder, but only the failure is reported.
        /// </summary>
        public svcOrganization.GroupInfo GetGroup(int groupId)
        {
            var groupsResult = OrganizationService.GetAllGroups(CurrentUser.UserName, CurrentUser.Password);
            if (groupsResult.Result)
            {
                var groups = groupsResult.Groups.Where(g => g.ID == groupId).ToArray();
                if (groups.Length > 0)
                {
                    return groups[0];
                }
            }
            else
            {
                HandleWebServiceFailure(groupsResult.ResultCode, groupsResult.Message);
            }

            return new svcOrganization.GroupInfo
                       {
                            ID = 0,
                            Name = ""
                       };
        }

        /// <summary>
        /// Neither reads nor fills the cached Ticket. On failure it returns a placeholder with ID
        /// -1 and an empty ticket number, which callers can test for.
        /// </summary>
        public svcTickets.TicketInfo GetTicketInfo(int ticketId)
        {
            var ticketInfoResult = TicketsService.GetTicketInfo(CurrentUser.UserName, CurrentUser.Password, ticketId);
            if (!ticketInfoResult.Result)
            {
                HandleWebServiceFailure(ticketInfoResult.ResultCode, ticketInfoResult.Message);
                return new svcTickets.TicketInfo()
                           {
                               TicketNumber = "",
                               ID = -1
                           };
            }

            return ticketInfoResult.Ticket;            
        }

        /// <summary>
        /// Works like the ID overload, but looks the ticket up by its number.
        /// </summary>
        public svcTickets.TicketInfo GetTicketInfo(string ticketNumber)
        {
            var ticketInfoResult = TicketsService.GetTicketInfoByTicketNumber(CurrentUser.UserName, CurrentUser.Password, ticketNumber);
            if (!ticketInfoResult.Result)
            {
                HandleWebServiceFailure(ticketInfoResult.ResultCode, ticketInfoResult.Message);
                return new svcTickets.TicketInfo()
                {
                    TicketNumber = "",
                    ID = -1
                };
            }

            return ticketInfoResult.Ticket;            
        }

        /// <summary>
        /// Both conversions go through the current user's time zone converter, so the results
        /// follow that user's setting, not the server's.
        /// </summary>
        public DateTime ToLocalTime(DateTime utcTime)
        {
            return CurrentUser.TimeZoneConverter.ConvertFromUtc(utcTime);
        }

        public DateTime ToUtcTime(DateTime localTime)
        {
            return CurrentUser.TimeZoneConverter.ConvertToUtc(localTime);
        }

        /// <summary>
        /// Encoding.Default is the system ANSI code page under the .NET Framework, so characters
        /// outside it do not survive the round trip; decoding must use the same encoding. Example:
        /// "abc" gives "YWJj".
        /// </summary>
        public static string ToBase64String(string text)
        {
            return Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(text));
        }

        public static string FromBase64String(string text)
        {
            // Convert.FromBase64String throws FormatException for input that is not valid Base64.
            return System.Text.Encoding.Default.GetString(Convert.FromBase64String(text));
        }

        /// <summary>
        /// Derived pages can override this. By default the message goes to the master's failure
        /// text and nothing is thrown.
        /// </summary>
        protected virtual void HandleWebServiceFailure(int resultCode, string message)
        {
            ResultFailure = message;
        }
    }
}
