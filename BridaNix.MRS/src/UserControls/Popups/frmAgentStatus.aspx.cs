/*
 * Lets an agent, or a manager acting for another user, turn ticket and live chat receiving on or
 * off for each group the user belongs to. Page_Load checks the target user, sets the title and, on
 * the first request, fills a grid whose cells are raw HTML checkboxes named chktickets_{groupID}
 * and chkchats_{groupID}. btnOK_Click reads those same form field names back. For each group it
 * starts or stops tickets and chats, then records the user's current timing status. After that it
 * clears the away setting if no group is still active for chats, stores the "show on login"
 * preference, and closes the popup. The UserID property decides whose groups are shown and changed
 * on every request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvbeDex.HyperControls;
using System.Web;
using System.Web.UI;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.MRS.HelperClasses.HTTPHandlers;

namespace BridaNix.MRS.UserControls.Popups
{
    /// <summary>
    /// Summary description for frmAgentStatus.
    /// </summary>
    public class frmAgentStatus : HelperClasses.CustomPage
    {
        /// <summary>
        /// Checked means "do not show this popup on login", so it holds the inverse of the
        /// AgentStatusOnLogin setting.
        /// </summary>
        protected GlobalizedCheckbox chkDoNotShow;
        protected ButtonBarIcon btnCancel;
        protected ButtonBarIcon btnOK;
        protected UpdatePanel UpdatePanel1;
        protected HyperGrid HyperGrid1;

        protected override void OnInit(EventArgs e)
        {
            // The click handler is attached here rather than in markup, before the base class runs
            // its own init.
            btnOK.Click += btnOK_Click;

            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.AgentStatus;
            PopupStyle = PopupType.Standard;

            // An id of 0 or one that is not in the user cache stops the page here with a failure
            // message, and no grid is built.
            if (UserID == 0 || UserCache.GetByUserID(UserID) == null)
            {
                ResultFailure = GlobalStrings.InvalidUser;
                return;
            }

            string mode = Request.QueryString["mode"] ?? string.Empty;

            // The user name is added to the title whenever the popup is not the manager's own
            // status, or when mode=admin.
            if ((UserID != HelperClasses.UserHelper.ManagementUser.UserID) || mode.EqualsInvariant("admin"))
            {
                Title += " (" + UserCache.GetByUserID(UserID).UserName + ")";
            }

            if (!IsPostBack)
            {
                if ((UserID == HelperClasses.UserHelper.ManagementUser.UserID) && !mode.EqualsInvariant("admin"))
                {
                    chkDoNotShow.Visible = true;
                    // The setting defaults to true, so a user with no stored value sees the box
                    // unchecked.
                    chkDoNotShow.Checked = !UserSettingsCache.GetBoolSetting(UserID, UserSettingEntity.Keys.AgentStatusOnLogin, true);
                }
                else
                {
                    chkDoNotShow.Visible = false;
                }
                GenerateGrid(null);
            }
        }

       /// <summary>
       /// Each group the user belongs to is updated from the posted form fields that GenerateGrid
       /// rendered for it.
       /// </summary>
       protected void btnOK_Click(object sender, EventArgs e)
       {
            //This is the actual button that is rendered to the enduser
            foreach (UserInGroupEntity uig in UserInGroupCache.GetByUserID(UserID))
           {
               if (uig == null)
                   continue;

               int dID = uig.DepartmentID;
               int gID = uig.GroupID;

               //check ticket box to make the agent receive tickets
               if (Request.Form["chktickets_" + gID] == null)
               {                   
                   StopTickets(gID);
               }
               else
               {
                   //Set the UIG to be active
                   StartTickets(gID);
               }
                // Chat flags are changed only when the department exists and has chat enabled. If
                // ChatWeight is 0 or less, the cell shows NA, no chkchats field is posted, and the
                // group is stopped for chats.
                if (DepartmentCache.Get(uig.DepartmentID) != null && DepartmentCache.Get(uig.DepartmentID).ChatEnabled)
                {
                    //check box
                    if (Request.Form["chkchats_" + gID] == null)
                    {
                        StopChats(gID);
                    }
                    else
                    {
                        StartChats(gID);
                    }
                }
               // The user-level away (AFK) setting is passed with the per-group flags just saved,
               // defaulting to false when unset.
               UserInGroupEntity saved = UserInGroupCache.GetByGroupAndUserID(gID, UserID) ?? uig;
               UserTimingEntity.SetCurrentStatus(UserID, dID, gID, saved.IsActiveForTickets, saved.IsActiveForChats, UserSettingsCache.GetBoolSetting(UserID, UserSettingEntity.Keys.AFK, false));
            }

            //This is so if we are trying to start up chats we will be able to see our chats that we have lines in!
            ChatScriptingHandler.ResetChatStatusCache();

            //When the agent is no longer active for chats in any group,
            //mark them as not active for chats
            bool tempIsActiveForChats = false;
            // The cache is read again here so the check sees the flags just saved by StartChats
            // and StopChats; a single group still active for chats keeps the away setting.
            foreach (UserInGroupEntity uig in UserInGroupCache.GetByUserID(UserID))
            {
                if (uig.IsActiveForChats == true)
                    tempIsActiveForChats = true;
            }
            // With no group left active for chats, away (AFK) is cleared too. AFK
            // statuses are then invalidated so they are not built from the old flag.
            if (tempIsActiveForChats == false)
            {
                UserSettingEntity.SetSetting(UserID, UserSettingEntity.Keys.AFK, false);
                AFKStatusCache.InvalidateAFKStatuses();
            }
            // The inverse of the checkbox is stored, matching how it was filled in Page_Load.
            UserSettingEntity.SetSetting(UserID, UserSettingEntity.Keys.AgentStatusOnLogin, !chkDoNotShow.Checked);

            // Registered as a startup script so the popup closes only after the postback response
            // has loaded.
            ScriptManager.RegisterStartupScript(Page, GetType(), "CloseWindow", "ClosePopup();", true);
        }

        #region Query String Stuff
        /// <summary>
        /// Gets the userID from the query string
        /// </summary>
        public int UserID
        {
            // Defaults to the logged-in management user. A "userid" value is used only if that
            // user can see the manage area and the value parses to a positive number. For example,
            // userid=12 gives 12 for such a user, while userid=abc or userid=0 falls back to the
            // user's own id.
            get 
            {
                int toReturn = HelperClasses.UserHelper.ManagementUser.UserID;

                string qs = Request.QueryString["userid"] ?? string.Empty;
                
                if (!string.IsNullOrEmpty(qs) && HelperClasses.UserHelper.ManagementUser.CanSeeManageArea())
                {
                    int tid = 0;
                    int.TryParse(qs, out tid);
                    if (tid > 0)
                    {
                        toReturn = tid;
                    }
                }

                return toReturn;
            }
        }
        #endregion

        /// <summary>
        /// Passing null lists every group of the user; a department id lists only that department's
        /// groups. A membership is skipped when its group or department is not in the cached
        /// dictionaries. The header cells carry "check all" inputs that call the client functions
        /// CheckAllChats and CheckAllTickets.
        /// </summary>
        public void GenerateGrid(int? departmentFilter)
        {
            HyperGrid1.IsStaticGrid = true;

            HyperGrid1.Columns.Clear();
            HyperGrid1.Columns = new List<HGDataColumn>
            { 
                new HGDataColumn("DepartmentName", "<span style=\"vertical-align: text-bottom;\">" + GlobalStrings.Department + "</span>"),                
                new HGDataColumn("GroupName", "<span style=\"vertical-align: text-bottom;\">" + GlobalStrings.Group + "</span>"),
                new HGDataColumn("ActiveChatsCheckBox", "<input id=\"chkall_ActiveChats\" type=\"checkbox\" onclick=\"CheckAllChats();\" />&nbsp;" + GlobalStrings.LiveChats) { HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center },
                new HGDataColumn("ActiveTicketsCheckBox", "<input id=\"chkall_ActiveTickets\" type=\"checkbox\" onclick=\"CheckAllTickets();\" />&nbsp;" + GlobalStrings.Tickets) { HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center }
            };

            List<GridItem> gridItems = new List<GridItem>();
            Dictionary<int, GroupEntity> dicGroups = GroupCache.GetDictionary(true);
            Dictionary<int, DepartmentEntity> dicDepartments = DepartmentCache.GetDictionary(true);
            foreach (var uig in UserInGroupCache.GetByUserID(UserID))
            {
                if (uig == null)
                    continue;

                if (!departmentFilter.HasValue || departmentFilter.Value == uig.DepartmentID)
                {
                    if (dicGroups.ContainsKey(uig.GroupID) && dicDepartments.ContainsKey(uig.DepartmentID))
                    {
                        gridItems.Add(new GridItem(dicDepartments[uig.DepartmentID], dicGroups[uig.GroupID], uig));
                    }
                }
            }
            HyperGrid1.QuickBind(gridItems);
        }

        /// <summary>
        /// Stops the specified user from receiving tickets in this group
        /// </summary>
        public void StopTickets(int groupID)
        {
            // The department id comes from the cached group, not from the membership row.
            GroupEntity group = GroupCache.Get(groupID);
            UserHandling.SetReceivingTickets(group.DepartmentID, group.GroupID, UserID, false);
        }

        /// <summary>
        /// Lets the specified user receive tickets in this group and takes any waiting from the queue
        /// </summary>
        public void StartTickets(int groupID)
        {
            GroupEntity group = GroupCache.Get(groupID);
            UserHandling.SetReceivingTickets(group.DepartmentID, group.GroupID, UserID, true);
            // Receiving is switched on first, then tickets waiting in the group's queue are pulled
            // for the user.
            UserHandling.GetTicketsFromQueue(UserID, group.GroupID);
        }

        /// <summary>
        /// Stops the specified user from receiving chats in this group
        /// </summary>
        public void StopChats(int groupID)
        {
            GroupEntity group = GroupCache.Get(groupID);
            UserHandling.SetReceivingChats(group.DepartmentID, group.GroupID, UserID, false);
        }

        /// <summary>
        /// Lets the specified user receive chats in this group and takes any waiting from the queue
        /// </summary>
        public void StartChats(int groupID)
        {
            GroupEntity group = GroupCache.Get(groupID);
            UserHandling.SetReceivingChats(group.DepartmentID, group.GroupID, UserID, true);
            // Receiving is switched on first, then chats waiting in the group's queue are pulled
            // for the user.
            UserHandling.GetChatsFromQueue(UserID, group.GroupID);
        }

        /// <summary>
        /// Each row wraps one membership with its department and group. The public property names
        /// match the column keys in GenerateGrid, and the checkbox names it renders are the ones
        /// btnOK_Click looks for.
        /// </summary>
        private class GridItem
        {
            private DepartmentEntity Department { get; set; }
            private GroupEntity Group { get; set; }
            private UserInGroupEntity UIG { get; set; }

            public GridItem(DepartmentEntity Department, GroupEntity Group, UserInGroupEntity UIG)
            {
                this.Department = Department;
                this.Group = Group;
                this.UIG = UIG;
            }

            public string DepartmentName { get { return BridaNix.HelperClasses.Translation.TranslationHelper.GetTranslation(Department.DisplayName); } }
            public string GroupName { get { return BridaNix.HelperClasses.Translation.TranslationHelper.GetTranslation(Group.GroupName); } }

            public string ActiveChatsCheckBox
            {
                get
                {
                    // A department with chat disabled, or a chat weight of 0 or less, shows NA
                    // instead of a checkbox.
                    if (!Department.ChatEnabled || UIG.ChatWeight <= 0)
                        return GlobalStrings.NA;
                    else
                        return string.Format("<input id=\"chkchats_{0}\" name=\"chkchats_{0}\" type=\"checkbox\" {1}/>", UIG.GroupID, UIG.IsActiveForChats ? "checked=\"checked\" " : "");
                }
            }
            public string ActiveTicketsCheckBox
            {
                get
                {
                    // The checkbox is named by GroupID and starts checked when the membership is
                    // already active for tickets.
                    return string.Format("<input id=\"chktickets_{0}\" name=\"chktickets_{0}\" type=\"checkbox\" {1}/>", UIG.GroupID, UIG.IsActiveForTickets ? "checked=\"checked\" " : "");
                }
            }
        }
    }
}
