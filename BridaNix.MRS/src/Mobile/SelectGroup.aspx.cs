namespace BridaNix.MRS.Mobile
{
    #region Using Directives

    using System;
    using System.Linq;
    using System.Text;
    using BridaNix.Data;
    using BridaNix.MRS.Services2.svcOrganization;
    using EvbeDex.Web;
    #endregion

    /// <summary>
    /// Summary description for Mobile_SelectGroup
    /// </summary>
    public class SelectGroup : HelperClasses.MobilePage
    {
        #region Page Controls

        #region Div

        /// <summary>
        /// Holds the divHeader generic control from the designer.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlGenericControl divHeader;

        #endregion

        #region Labels / Buttons

        /// <summary>
        /// Holds the ltrlHeader literal from the designer that displays information about
        /// the ticket / chat that we are currently sending.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltrlHeader;

        /// <summary>
        /// Holds the lblSelectGroup label from the designer.
        /// </summary>
        protected System.Web.UI.WebControls.Literal lblSelectGroup;

        #endregion

        #region HTML

        /// <summary>
        /// Holds the ltrlGroups literal from the designer that displays a list of all groups.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltrlGroups;

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Holds the cached <see cref="TargetPage"/>.
        /// </summary>
        private string _targetPage;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the target page for showing ticket details pages.
        /// </summary>
        private string TargetPage
        {
            get
            {
                if (_targetPage == null)
                {
                    // A missing "page" value becomes an empty string, which selects the default
                    // branch in both switches.
                    _targetPage = Request.QueryString["page"] ?? "";
                }

                return _targetPage;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>Called when the page is being initialized.</summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnInit(EventArgs e)
        {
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
            if (!IsPostBack)
            {
                // Set the title of the page and the url of the back button
                SetTitleAndBackButtonUrl();

                // Set the text for the various controls on the page
                SetFieldLabels();

                // Set the header depending on what we are sending (ticket / chat)
                SetHeader();

                // Write out the group list
                WriteGroupList();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets the labels for the page.
        /// </summary>
        private void SetFieldLabels()
        {
            lblSelectGroup.Text = Strings.Mobile.SelectGroup.ChooseGroup;
        }

        /// <summary>
        /// Sets the header depending on what we are sending (Ticket / Chat).
        /// </summary>
        private void SetHeader()
        {
            var sbHeader = new StringBuilder();

            // Show the divHeader control
            if (TicketId > 0)
            {
                // Customer values are HTML encoded because the header is built as raw markup in a
                // literal; the ticket number is not encoded.
                sbHeader.AppendFormat(GlobalStrings.PrefixFormatter, GlobalStrings.CustomerName, Server.HtmlEncode(Ticket.CustomerEmailAddress));
                sbHeader.Append("<br />");
                sbHeader.AppendFormat(GlobalStrings.PrefixFormatter, GlobalStrings.TicketNumber, Ticket.TicketNumber);
                sbHeader.Append("<br />");
                sbHeader.AppendFormat(GlobalStrings.PrefixFormatter, GlobalStrings.Subject, Server.HtmlEncode(Ticket.Subject));
                sbHeader.Append("<br />");
            }
            else if (ChatId > 0)
            {
                sbHeader.AppendFormat(GlobalStrings.PrefixFormatter, GlobalStrings.DisplayName, Server.HtmlEncode(Chat.CustomerDisplayName));
                sbHeader.Append("<br />");
                sbHeader.AppendFormat(GlobalStrings.PrefixFormatter, GlobalStrings.ChatNumber, Chat.ChatNumber);
                sbHeader.Append("<br />");
            }
            else
            {
                // With neither a ticket nor a chat the header div is hidden and the literal is
                // left empty.
                divHeader.Visible = false;
            }

            // Set the text for the header
            ltrlHeader.Text = sbHeader.ToString();
        }

        /// <summary>
        /// Sets the title and back button url.
        /// </summary>
        private void SetTitleAndBackButtonUrl()
        {
            // Set title and back button url depending on which sending operation we are in
            switch (TargetPage.ToLowerInvariant())
            {
                // Matching is case-insensitive because TargetPage is lowered first.
                case "transferticket":
                    {
                        // Set back button url
                        SetBackButtonUrl($"ViewTicket.aspx?TicketId={TicketId}");

                        // Set the title of the page
                        SetPageTitle(GlobalStrings.Transfer);

                        break;
                    }
                case "newticket":
                    {
                        // Set back button url
                        SetBackButtonUrl("Navigation.aspx");

                        // Set the title of the page
                        SetPageTitle(GlobalStrings.Ticket);

                        break;
                    }
                default:
                    {
                        // Set back button url
                        SetBackButtonUrl("Navigation.aspx");

                        // Set the title of the page
                        SetPageTitle(Strings.Mobile.SelectGroup.ChooseGroup);

                        break;
                    }
            }
        }

        /// <summary>
        /// Writes out the list of groups.
        /// </summary>
        private void WriteGroupList()
        {
            // The returned string is used as a format template: {0} takes the group ID and {1} the
            // department ID.
            var groupTargetUrl = GetTargetPageUrl();

            // Order the departments by name
            var departments = Departments.OrderBy(d => d.Name).ToArray();

            // Holds the groups
            var sbGroups = new StringBuilder();

            // Loop through each department
            foreach (var department in departments)
            {
                // Get groups for the department
                var groups = GetGroupsForDepartment(department.ID);

                // Order the groups by name
                groups = groups.OrderBy(g => g.Name).ToArray();

                // Loop through the groups
                foreach (var group in groups)
                {
                    // Get the text for the link ( [Group] in [Department] )
                    var groupName = string.Format(GlobalStrings.XinY, Server.HtmlEncode(group.Name), Server.HtmlEncode(department.Name));

                    // Get the url
                    var url = string.Format(groupTargetUrl, group.ID, department.ID);

                    // Add in the text and url to group navigation
                    AddNavigationItem(groupName, url, sbGroups);
                }
            }

            // Add departments to the literal
            ltrlGroups.Text = sbGroups.ToString();
        }

        /// <summary>
        /// Gets the target page.
        /// </summary>
        /// <returns></returns>
        private string GetTargetPageUrl()
        {
            // Set url for next page depending on which sending operation we are in
            switch (TargetPage.ToLowerInvariant())
            {
                case "transferticket":
                    {
                        // The ticket ID is filled in now by interpolation, while the literal
                        // braces are kept for string.Format later; for ticket 42, group 5 and
                        // department 3 this gives
                        // "TransferTicket.aspx?TicketId=42&GroupId=5&DepartmentId=3".
                        return $"TransferTicket.aspx?TicketId={TicketId}" + "&GroupId={0}&DepartmentId={1}";
                    }
                case "newticket":
                    {
                        return "NewTicket.aspx?GroupId={0}&DepartmentId={1}";
                    }
                default:
                    {
                        // This template has no placeholders, so every group links to the same
                        // navigation page.
                        return "Navigation.aspx";
                    }
            }
        }

        /// <summary>
        /// Adds in item to navigation buttons.
        /// </summary>
        /// <param name="text">The text to show on the button.</param>
        /// <param name="url">The url that the navigation button should link to.</param>
        /// <param name="sbNav">The string builder for the navigation menu.</param>
        private void AddNavigationItem(string text, string url, StringBuilder sbNav)
        {
            // The url is placed under the app's virtual path and the Mobile folder; it is not
            // encoded here, so the text passed in must already be HTML encoded.
            sbNav.AppendFormat("<li class=\"menu\"><a href=\"{0}Mobile/{1}\">", WebPath.VirtualAppPath, url);
            // text is inserted as raw markup; WriteGroupList encodes the group and department
            // names before passing them.
            sbNav.AppendFormat("<span class=\"name\">{0}</span>", text);
            sbNav.Append("<span class=\"arrow\"></span></a></li>");
        }
        #endregion
    }
}
