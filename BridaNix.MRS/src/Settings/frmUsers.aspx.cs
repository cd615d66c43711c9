/*
 * Lists users for a settings page and lets the maintainer search, sort, page and delete them.
 * OnInit reads the roleid, unverified and mode query values to pick a PageModes value, then loads
 * the search state kept in session through SearchVars. Both Page_Load and the event handlers
 * depend on that state. GenerateGrid binds HyperGrid1 in one of two ways. In Agents mode it merges
 * the agent and administrator role lists, then filters and sorts them in memory. In every other
 * mode it passes the filters, paging and sort to UserEntity.GetAllWithPaging. DeleteUserIcon_Click
 * detaches each checked user from groups and event hooks before deleting the user, then rebinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using EvbeDex.Common;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.Security;
using BridaNix.Data.Events;
using BridaNix.Data.Caching;
using EvbeDex.Web;

namespace BridaNix.MRS.Settings
{
    public partial class frmUsers : CustomPage
    {
        /// <summary>
        /// Chosen once per request in OnInit: Unverified from unverified=true, Deleted from a
        /// roleid equal to DeletedUsers, Users or Agents from the mode value, All when no roleid is
        /// given, and Default for anything else.
        /// </summary>
        protected enum PageModes
        {
            Users,
            Agents,
            Default,
            Unverified,
            Deleted,
            All
        }
        /// <summary>
        /// Reset to Default at the start of OnInit, so it never carries over between requests.
        /// </summary>
        protected PageModes Mode = PageModes.Default;

        /// <summary>
        /// Null means no roleid was supplied. In Deleted mode OnInit replaces the sentinel with 0,
        /// and SetTitle treats 0 as deleted or disabled users rather than a real role.
        /// </summary>
        protected short? RoleID = 0;

        /// <summary>
        /// Sentinel compared against the roleid query value; a match switches the page to Deleted
        /// mode.
        /// </summary>
        public static int DeletedUsers = -1;

        /// <summary>
        /// Let's create a class to hold all posted form variables from page-to-page
        /// </summary>
        [Serializable]
        private class SearchVars
        {
            /// <summary>
            /// Session key for the single SearchVars instance, which every request of this page in
            /// the same session shares.
            /// </summary>
            const string instanceguid = "716D97B4-5106-49d9-88FB-562322A737CB";
            public string SearchString;
            public string SearchType;
            public PageModes Mode = PageModes.Default;
            public short? RoleID = 0;

            /// <summary>
            /// Create private constructor to assure we only create the object through our LocalInstance
            /// </summary>
            private SearchVars()
            {
            }

            /// <summary>
            /// Reads the instance from session and creates and stores one on first access. It needs
            /// HttpContext.Current with session state available.
            /// </summary>
            public static SearchVars LocalInstance
            {
                get
                {
                    SearchVars LocalInstance = HttpContext.Current.Session[instanceguid] as SearchVars;
                    if (LocalInstance == null)
                    {
                        LocalInstance = new SearchVars();
                        HttpContext.Current.Session[instanceguid] = LocalInstance;
                    }
                    return LocalInstance;
                }
            }

            public bool IsSearching
            {
                get
                {
                    // Any non-empty string counts as searching. btnGo_Click trims the input, so a
                    // whitespace-only entry turns searching off.
                    return !String.IsNullOrEmpty(SearchString);
                }
            }

            /// <summary>
            /// Keeps the saved search while the role and mode stay the same; otherwise it clears
            /// the text and type. For example, moving from roleid=3 to mode=agents drops the
            /// search. Lifted nullable equality treats two nulls as equal.
            /// </summary>
            public void SetContext(short? newRole, PageModes newMode)
            {
                if (RoleID == newRole && Mode == newMode)
                    return;

                SearchString = null;
                Mode = newMode;
                SearchType = null;
                RoleID = newRole;
            }
        }

        private SearchVars TheSearch;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Sorting is handled by a full rebind, because the grid itself holds no data between
            // requests.
            HyperGrid1.SortChanged += HyperGrid1_SortChanged;

            // Request's indexer also looks beyond the query string, for example in form values. A
            // missing or empty value yields null.
            RoleID = !String.IsNullOrEmpty(Request["roleid"]) ? (short?)GetQueryInt("roleid") : null;

            // Decide Mode
            Mode = PageModes.Default;
            // The order of the checks sets the priority. With roleid=-1&unverified=true the page
            // is Unverified and RoleID stays -1.
            if (Request.QueryString["unverified"] == "true")
                Mode = PageModes.Unverified;
            else if (RoleID == DeletedUsers)
            {
                // RoleID 0 is what GetAllWithPaging and SetTitle receive in Deleted mode. Adding
                // and deleting are hidden because they do not apply to deleted users.
                RoleID = 0;
                Mode = PageModes.Deleted;
                AddAgentIcon.Visible = false;
                btnDelete.Visible = false;
                // override page title
                Title = GlobalStrings.DeletedUsers;
            }
            else if (Request.QueryString["mode"] == "users")
                Mode = PageModes.Users;
            else if (Request.QueryString["mode"] == "agents")
                Mode = PageModes.Agents;
            else if (RoleID == null)
                Mode = PageModes.All;

            // Must happen here, before Page_Load and any postback handlers, because all of them
            // read TheSearch.
            TheSearch = SearchVars.LocalInstance;
            TheSearch.SetContext(RoleID, Mode);
        }

        void HyperGrid1_SortChanged(object sender, HyperGrid.SortChangedEventArgs args)
        {
            GenerateGrid();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Default title for every request; on first load SetTitle may replace it with a
            // role-specific one.
            Title = (Mode == PageModes.Agents ? GlobalStrings.Agents : GlobalStrings.Users);
            if (Mode == PageModes.Agents)
            {
                // The incoming pagesrc value is forwarded so the user edit page receives it too.
                AddAgentIcon.NavigateURL = "frmUser.aspx?mode=agent&pagesrc=" + Request.QueryString["pagesrc"];
            }
            else
            {
                AddAgentIcon.NavigateURL = "frmUser.aspx?mode=user&pagesrc=" + Request.QueryString["pagesrc"];
            }

            HyperPager1.ItemsPerPage = DefaultPageSize;

            HyperContextMenu1.CreateMenu(HyperGrid1, null, btnEdit, btnDelete);

            // The search row stays open whenever a saved search exists, including after navigation
            // within the same session.
            ShowSearchRow = TheSearch.IsSearching;

            // The drop-down is filled and the saved search restored only on first load; on
            // postbacks the controls keep their posted values.
            if (!IsPostBack)
            {
                ddSearchType.Items.Clear();
                ddSearchType.Items.Add(new ListItem(GlobalStrings.Username, "username"));
                ddSearchType.Items.Add(new ListItem("Display Name", "displayname"));
                ddSearchType.Items.Add(new ListItem(GlobalStrings.EmailAddress, "email"));
                if (!string.IsNullOrEmpty(TheSearch.SearchString))
                {
                    txtSearchString.Text = TheSearch.SearchString;
                }
                if (!string.IsNullOrEmpty(TheSearch.SearchType))
                {
                    // The saved type is always one of the three values added above, because
                    // btnGo_Click copies it from this list.
                    ddSearchType.SelectedValue = TheSearch.SearchType;
                }

                GenerateGrid();
                SetTitle();
            }
        }

        /// <summary>
        /// Makes changes only when a specific role is set and the mode is not All. RoleID 0 gets a
        /// fixed deleted or disabled users title.
        /// </summary>
        private void SetTitle()
        {
            if (Mode != PageModes.All && RoleID != null)
            {
                if (RoleID == 0)
                {
                    Title = (Mode == PageModes.Deleted ? GlobalStrings.DeletedUsers : GlobalString("Roles.DisabledUsers_Plural"));
                    return;
                }

                // A leading "#" or "@" marks the description as a resource key with a "_Plural"
                // suffix. "#Agent" looks up "Agent_Plural", while "@Agent" keeps the sign and
                // looks up "@Agent_Plural". The length check stops a lone sign from becoming a
                // bare "_Plural" lookup.
                RoleEntity thisRole = RoleEntity.Get((short)RoleID);
                string roleDescription = thisRole.Description;
                if (roleDescription.StartsWith("#") && roleDescription.Length > 1)
                {
                    roleDescription = ResourceManager.GetGlobalResourceString(roleDescription.Substring(1) + "_Plural");
                }
                else if (roleDescription.StartsWith("@") && roleDescription.Length > 1)
                {
                    roleDescription = ResourceManager.GetGlobalResourceString(roleDescription + "_Plural");
                }

                switch (Mode)
                {
                    case PageModes.Unverified:
                        Title = String.Format(BridaNix.Data.Strings.Settings.frmUsers.TitleWithRoleUnverified, roleDescription);
                        break;
                    case PageModes.Deleted:
                        Title = String.Format(GlobalStrings.DeletedUsers);
                        break;
                    default:
                        Title = String.Format(BridaNix.Data.Strings.Settings.frmUsers.TitleWithRole, roleDescription);
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds every column on each call; GenerateGrid calls this first, so the columns exist
        /// before binding.
        /// </summary>
        public void SetupGrid()
        {
            ShowGridFooter = true;

            HyperGrid1.SortUpImg = UserHelper.SelectedSkinVPath + "Images/misc/up.gif";
            HyperGrid1.SortDownImg = UserHelper.SelectedSkinVPath + "Images/misc/down.gif";

            // The doubled braces leave a literal {0} in the URL, which the URL column fills with
            // each row's UserID.
            string gotoURL = string.Format("{0}Settings/frmUser.aspx?mode={1}&userid={{0}}&pagesrc={2}", WebPath.VirtualAppPath, (Mode == PageModes.Agents ? "agent" : "user"), Request.QueryString["pagesrc"]);

            // Data fields name properties of gridData. The column positions matter because later
            // lines address columns 0 and 3 to 7 by index.
            HyperGrid1.Columns = new List<HGDataColumn>()
            {
                new HGUrlColumn("UserID", gotoURL),
                new HGCheckBoxColumn("UserID"),
                new HGImageColumn("Image", UserHelper.SelectedSkinVPath + "Images/16x16/{0}")
                    { 
                        CssClass = "leftimage"
                    },
                new HGDataColumn("Username", GlobalStrings.Username), 
                new HGDataColumn("DisplayName", GlobalStrings.DisplayName),
                new HGDataColumn("Email", GlobalStrings.EmailAddress)
                    {
                        DashOnEmpty = true
                    },
                new HGDataColumn("IsEmailVerified", BridaNix.Data.Strings.Settings.frmUsers.IsEmailVerified)
                    {
                        HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center
                    }, 
                new HGDateTimeColumn("DateLastLoginUTC", BridaNix.Data.Strings.Settings.frmUsers.DateLastLogin)
                    { 
                        TimeZone = UserHelper.ManagementUser.TimeZone,
                        DataFormatString = "{0:d} {0:t}"
                    }
            };

            // Double-clicking a row opens the same edit URL as column 0.
            HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid1.Columns[0];

            // These sort strings feed two consumers: gridDataComparer in Agents mode, which
            // matches them case-insensitively, and GetAllWithPaging otherwise. Changing one here
            // means changing the comparer cases too.
            HyperGrid1.Columns[3].EnableSorting("Username", "Username desc");
            HyperGrid1.Columns[4].EnableSorting("DisplayName, Username", "DisplayName desc, Username");
            HyperGrid1.Columns[5].EnableSorting("Email", "Email desc");
            HyperGrid1.Columns[6].EnableSorting("IsEmailVerified desc, Username", "IsEmailVerified, Username");
            HyperGrid1.Columns[7].EnableSorting("DateLastLoginUTC", "DateLastLoginUTC desc", "DateLastLoginUTC desc");

            // Username is the default sort on first load; after that, the grid keeps the user's
            // choice.
            if (!IsPostBack)
                HyperGrid1.SortString = "Username";
        }

        /// <summary>
        /// Returns a list of users of type agent, admin, and queue
        /// </summary>
        /// <param name="includeInternalUsers">determines if the queue user should be included in the list</param>
        /// <returns>the list of users</returns>
        public List<UserEntity> GetAdminsAndAgents(bool includeInternalUsers)
        {
            // Merges agents, then database administrators, then system administrators. A user with
            // several of these roles appears once, matched by UserID. Only the agent pass checks
            // IsDeleted.
            List<UserEntity> retList = new List<UserEntity>();

            //Add Agents (not the queue) list first
            Dictionary<int, UserEntity> userList = UserEntity.GetDictionaryByRoleID(RoleEntity.Role_Agent);

            foreach (UserEntity thisUser in userList.Values)
            {
                if (!thisUser.IsDeleted)
                {
                    // The queue user is left out unless includeInternalUsers is true.
                    if (thisUser.UserID != UserEntity.User_Queue || includeInternalUsers)
                        retList.Add(thisUser);
                }
            }

            //Now add database administrators (an agent can also be a database administrator)
            userList = UserEntity.GetDictionaryByRoleID(RoleEntity.Role_DatabaseAdministrator);

            foreach (UserEntity thisUser in userList.Values)
            {
                if (thisUser.UserID != UserEntity.User_Queue || includeInternalUsers)
                {
                    bool found = false;
                    // Linear duplicate check against the users already added, so the cost grows
                    // with the product of the list sizes.
                    foreach (UserEntity addedUser in retList)
                    {
                        if (addedUser.UserID == thisUser.UserID)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                        retList.Add(thisUser);
                }
            }

            //Now add system administrators (an agent can also be a system administrator)
            userList = UserEntity.GetDictionaryByRoleID(RoleEntity.Role_SystemAdministrator);

            foreach (UserEntity thisUser in userList.Values)
            {
                if (thisUser.UserID != UserEntity.User_Queue || includeInternalUsers)
                {
                    bool found = false;
                    foreach (UserEntity addedUser in retList)
                    {
                        if (addedUser.UserID == thisUser.UserID)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                        retList.Add(thisUser);
                }
            }

            // Uses UserEntity's own ordering. In Agents mode, GenerateGrid re-sorts the rows by
            // the grid's sort string anyway.
            retList.Sort();

            return retList;
        }

        /// <summary>
        /// Binds the Grid
        /// </summary>
        public void GenerateGrid()
        {
            SetupGrid();

            var gridSource = new List<gridData>();
            List<UserEntity> users;

            // Setup search parameters
            string SearchUser = null;
            string SearchDisplayName = null;
            string SearchEmail = null;
            // Only the field picked in the drop-down receives the search text; the other two stay
            // null and do not filter.
            if (ddSearchType.SelectedValue == "username")
            {
                SearchUser = TheSearch.SearchString;
            }
            else if (ddSearchType.SelectedValue == "displayname")
            {
                SearchDisplayName = TheSearch.SearchString;
            }
            else if (ddSearchType.SelectedValue == "email")
            {
                SearchEmail = TheSearch.SearchString;
            }

            // Filters in memory. Username and display name must start with the search text, while
            // email only has to contain it. A username search for "jo" matches "john" but not
            // "ajo".
            if (Mode == PageModes.Agents)
            {
                users = GetAdminsAndAgents(false);

                List<UserEntity> matchingAgents = new List<UserEntity>();
                foreach (UserEntity entity in users)
                {
                    bool include = true;
                    if (!String.IsNullOrEmpty(SearchUser) && !entity.UserName.StartsWithInvariant(SearchUser))
                        include = false;

                    if (!String.IsNullOrEmpty(SearchDisplayName) && !entity.DisplayName.StartsWithInvariant(SearchDisplayName))
                        include = false;

                    if (!String.IsNullOrEmpty(SearchEmail) && !entity.Email.ContainsInvariant(SearchEmail))
                        include = false;

                    if (!include)
                        continue;

                    matchingAgents.Add(entity);
                }
                users = matchingAgents;
                
                // add roles
                foreach (UserEntity entity in users)
                {
                    // Each row gets the user's role IDs from UserInRoleCache; gridData.Image uses
                    // them to pick the icon.
                    gridData newRow = new gridData(entity, new List<short>());
                    foreach (UserInRoleEntity role in UserInRoleCache.GetByUserID(entity.UserID))
                    {
                        newRow.roles.Add(role.RoleID);
                    }
                    gridSource.Add(newRow);
                }

                // Sorts the whole filtered list, then passes the pager to QuickBind along with the
                // page size for the current page.
                gridSource.Sort(new gridDataComparer(HyperGrid1.SortString));
                HyperGrid1.QuickBind(gridSource, HyperPager1, HyperPager1.ItemsPerPage);
            }
            else
            {
                // Here filtering, sorting and paging all go to GetAllWithPaging. Unverified mode
                // passes false as the email-verified filter, while other modes pass null for no
                // filter.
                int startRow = HyperPager1.CurrentPageIndex;
                int rows = HyperPager1.ItemsPerPage;
                int totalrows;
                users = UserEntity.GetAllWithPaging(startRow, rows, RoleID, (Mode == PageModes.Unverified ? (bool?)false : null), SearchUser, SearchDisplayName, SearchEmail, null, HyperGrid1.SortString, out totalrows, Mode == PageModes.Deleted, false);
                // Page limits come from the total row count returned with the page, not from the
                // size of users.
                HyperPager1.SetupPageLimits(HyperPager1.ItemsPerPage, totalrows);

                // Only the rows of the current page are wrapped here, so role lookups stay limited
                // to the page.
                foreach (UserEntity entity in users)
                {
                    gridData newRow = new gridData(entity, new List<short>());
                    foreach (UserInRoleEntity role in UserInRoleCache.GetByUserID(entity.UserID))
                    {
                        newRow.roles.Add(role.RoleID);
                    }
                    gridSource.Add(newRow);
                }

                // The list already holds just one page, so the pager is not passed.
                HyperGrid1.QuickBind(gridSource);
            }
        }

        /// <summary>
        /// Saves the trimmed text and the selected type to session, resets the page and selection,
        /// and rebinds. The rebind runs inside the DataLayerImpersonate scope, which ends after
        /// GenerateGrid returns.
        /// </summary>
        protected void btnGo_Click(object sender, EventArgs e)
        {
            TheSearch.SearchString = txtSearchString.Text.Trim();
            TheSearch.SearchType = ddSearchType.SelectedValue;
            HyperPager1.CurrentPageIndex = 0;
            HyperGrid1.SelectedIndex = 0;

            using (new DataLayerImpersonate())
            {
                GenerateGrid();
            }

            ShowSearchRow = TheSearch.IsSearching;
        }

        /// <summary>
        /// Clears the text but keeps SearchType, so the drop-down choice survives the reset.
        /// </summary>
        protected void btnClear_Click(object sender, EventArgs e)
        {
            txtSearchString.Text = String.Empty;
            TheSearch.SearchString = String.Empty;
            HyperPager1.CurrentPageIndex = 0;
            HyperGrid1.SelectedIndex = 0;
            GenerateGrid();
            ShowSearchRow = false;
        }

        /// <summary>
        /// Called by HyperGrid when data needs to be grabbed
        /// </summary>
        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        /// <summary>
        /// Deletes a user from the list and deletes the user from the database
        /// </summary>
        protected void DeleteUserIcon_Click(object sender, EventArgs e)
        {
            // The checked values are user IDs from the UserID check box column. The signed-in
            // user, the primary admin and the queue user are skipped. ResultFailure is overwritten
            // each time, so when several are skipped only the last message is shown.
            int delUserID;
            foreach (string rowStr in HyperGrid1.CheckedRows)
            {
                delUserID = Convert.ToInt32(rowStr);
                if (delUserID == UserHelper.ManagementUser.UserID)
                {
                    ResultFailure = BridaNix.Data.Strings.Settings.frmUsers.ErrorCannotDeleteSelf;
                    continue;
                }
                else if (delUserID == UserEntity.User_PrimaryAdmin || delUserID == UserEntity.User_Queue)
                {
                    ResultFailure = BridaNix.Data.Strings.Settings.frmUsers.ErrorCannotDeleteInternalUsers;
                    continue;
                }

                // Remove from groups
                foreach (UserInGroupEntity group in UserInGroupEntity.GetByUserID(delUserID))
                {
                    UserInGroupEntity.DeleteRelation(group.GroupID, group.UserID);
                    UserInGroupCache.Clear();
                    UserInRoleCache.Clear();

                    // Hand off tickets
                    TicketHandling.HandoffTickets(delUserID, group.GroupID, 0, true);
                }

                // Remove event hooks
                try
                {
                    // Any exception while removing hooks is swallowed, so the user is still
                    // deleted.
                    foreach (EvbeDex.Events.EventHook eventhook in EventRoot.GetEventHooksByOwner(delUserID))
                    {
                        EventRoot.RemoveEventHook(eventhook.Guid);
                    }
                }
                catch
                {
                }

                // Lastly, delete the user
                UserEntity.Delete(delUserID);
            }

            // Rebinds once after all checked users are processed, so deleted rows disappear.
            GenerateGrid();
        }

        protected void RefreshIcon_Click(object sender, EventArgs e)
        {
            GenerateGrid();
        }

        /// <summary>
        /// Row wrapper whose property names match the grid's data fields. It pairs a user with that
        /// user's role IDs.
        /// </summary>
        private class gridData
        {
            public readonly List<short> roles;
            public readonly UserEntity user;

            public gridData(UserEntity _user, List<short> _roles)
            {
                user = _user;
                roles = _roles;
            }

            public string Image
            {
                get
                {
                    // Icon priority runs: deleted, database administrator, system administrator,
                    // agent, registered user, first remaining role, then role 0. A user with both
                    // agent and system administrator roles gets the system administrator icon.
                    if (user.IsDeleted)
                        return "BlockedSenders.gif";
                    else if (roles.Contains(RoleEntity.Role_DatabaseAdministrator))
                    {
                        return RoleEntity.GetRole16x16Image(RoleEntity.Role_DatabaseAdministrator, user.IsEmailVerified);
                    }
                    else if (roles.Contains(RoleEntity.Role_SystemAdministrator))
                    {
                        return RoleEntity.GetRole16x16Image(RoleEntity.Role_SystemAdministrator, user.IsEmailVerified);
                    }
                    else if (roles.Contains(RoleEntity.Role_Agent))
                    {
                        return RoleEntity.GetRole16x16Image(RoleEntity.Role_Agent, user.IsEmailVerified);
                    }
                    else if (roles.Contains(RoleEntity.Role_RegisteredUser))
                    {
                        return RoleEntity.GetRole16x16Image(RoleEntity.Role_RegisteredUser, user.IsEmailVerified);
                    }
                    else if (roles.Count > 0)
                    {
                        return RoleEntity.GetRole16x16Image(roles[0], user.IsEmailVerified);
                    }
                    else
                    {
                        return RoleEntity.GetRole16x16Image(0, user.IsEmailVerified);
                    }
                }
            }

            public string Email
            {
                get
                {
                    return user.Email;
                }
            }


            public string IsEmailVerified
            {
                get
                {
                    // Returned as text, so sorting by this column compares "-" against the
                    // localized Yes string.
                    if (!user.IsEmailVerified)
                       return "-";
                    return GlobalStrings.Yes;
                }
            }


            public DateTime DateLastLoginUTC
            {
                get
                {
                    return user.DateLastLoginUTC;
                }
            }


            public int UserID
            {
                get
                {
                    return user.UserID;
                }
            }


            public string Username
            {
                get { return user.UserName; }
            }

            public string DisplayName
            {
                // A display name starting with "@" is resolved as a resource key, with the sign
                // included in the key.
                get { return user.DisplayName.StartsWith("@") ? ResourceManager.GetGlobalResourceString(user.DisplayName) : user.DisplayName; }
            }
        }

        /// <summary>
        /// Used only in Agents mode. SortBy is lowercased and matched against the sort strings set
        /// in SetupGrid. An unknown value returns 0 for every pair, and because List.Sort is
        /// unstable, the incoming order is not guaranteed to survive.
        /// </summary>
        private class gridDataComparer : IComparer<gridData>
        {
            public gridDataComparer(string sortby)
            {
                SortBy = sortby;
            }

            private readonly string SortBy = null;

            public int Compare(gridData x, gridData y)
            {
                int compval;
                switch (SortBy.ToLowerInvariant())
                {
                    case "username":
                        // String.CompareTo compares with the current culture, so the username
                        // order can differ between cultures.
                        return x.Username.CompareTo(y.Username);
                    case "username desc":
                        return x.Username.CompareTo(y.Username) * -1;
                    case "displayname, username":
                        compval = x.DisplayName.CompareTo(y.DisplayName);
                        if (compval != 0)
                            return compval;
                        else
                            return x.Username.CompareTo(y.Username);
                    case "displayname desc, username":
                        compval = x.DisplayName.CompareTo(y.DisplayName) * -1;
                        if (compval != 0)
                            return compval;
                        else
                            return x.Username.CompareTo(y.Username);
                    case "email":
                        return x.Email.CompareTo(y.Email);
                    case "email desc":
                        return x.Email.CompareTo(y.Email) * -1;
                    case "isemailverified desc, username":
                        // Compares the display strings ("-" or the localized Yes), so which group
                        // comes first depends on those texts. Ties fall back to ascending
                        // username.
                        compval = x.IsEmailVerified.CompareTo(y.IsEmailVerified) * -1;
                        if (compval != 0)
                            return compval;
                        else
                            return x.Username.CompareTo(y.Username);
                    case "isemailverified, username":
                        compval = x.IsEmailVerified.CompareTo(y.IsEmailVerified);
                        if (compval != 0)
                            return compval;
                        else
                            return x.Username.CompareTo(y.Username);
                    case "datelastloginutc":
                        // Compares the raw UTC values; the time-zone conversion applies only to
                        // display in the grid column.
                        return x.DateLastLoginUTC.CompareTo(y.DateLastLoginUTC);
                    case "datelastloginutc desc":
                        return x.DateLastLoginUTC.CompareTo(y.DateLastLoginUTC) * -1;
                    default:
                        return 0;
                }
            }
        }
    }
}
