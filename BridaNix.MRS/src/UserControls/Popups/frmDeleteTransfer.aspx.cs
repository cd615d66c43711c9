/*
 * Deletes a group or a department named by the "type" and "id" query values, after the user picks
 * what happens to the open tickets and chats it holds. On the first request, Page_Load fills two
 * drop-downs with a placeholder (-1), a purge choice (0) and one entry per other eligible group,
 * whose value is that group's ID. OkIcon_Click parses both choices and passes them to ProcessGroup
 * for the one group, or for each group of the department. ProcessGroup then purges or transfers
 * tickets and chats. The group or department is deleted only after that, and a client script
 * closes the popup. Mode and ID are read again from the query string on every access, so the
 * postback must keep both values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;

using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Business.Tickets;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.SpecialQueries;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.Tracking;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
namespace BridaNix.MRS.UserControls.Popups
{
    /// <summary>
    /// frmDeleteTransfer
    /// </summary>
    public class frmDeleteTransfer : CustomPage
    {
        protected ButtonBarIcon CancelButton;
        protected ButtonBarIcon OkIcon;
        protected SettingsHeader hdrSelectText;
        /// <summary>
        /// The selected value is parsed as an int in OkIcon_Click: -1 is the placeholder, 0 means
        /// purge, and any other value is the ID of the group that receives the tickets.
        /// </summary>
        protected DropDownSetting ddlTicketAction;
        protected DropDownSetting ddlChatAction;

        /// <summary>
        /// Delete Type: Group or department
        /// </summary>
        public enum DeleteType
        {
            /// <summary>
            /// Group
            /// </summary>
            Group,

            /// <summary>
            /// Department
            /// </summary>
            Department
        }

        /// <summary>
        /// onInit
        /// </summary>
        /// <param name="e">div argument</param>
        protected override void OnInit(System.EventArgs e)
        {
            // The popup is closed in the browser when "id" or "type" is missing, or when the id
            // does not parse to a nonzero integer: "abc" and "0" both give 0 here.
            if (Request.QueryString["id"].IsNullOrEmpty() || Request.QueryString["type"].IsNullOrEmpty() || ID == 0)
            {
                System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", "ClosePopup();", true);
            }
            // The handler is attached in OnInit so it is in place before ASP.NET raises postback
            // events for the OK button.
            OkIcon.Click += OkIcon_Click;
            base.OnInit(e);
        }

        /// <summary>
        /// When the page is loaded.
        /// </summary>
        /// <param name="sender">div sender.</param> 
        /// <param name="e">div argument.</param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Users who are not local management agents get a page with no header text and empty
            // lists, because everything below is skipped.
            if (!UserHelper.ManagementUser.IsLocalAgent)
            {
                return;
            }

            PopupStyle = PopupType.ConfirmSimple;
            Title = GlobalStrings.Message;
            AddNoCacheHeadItems();

            // "department" selects the department label; any other or missing type falls through
            // to group mode.
            switch (Mode)
            {
                case DeleteType.Group :
                    hdrSelectText.LabelResourceID = "GroupSelect";
                    break;
                case DeleteType.Department :
                    hdrSelectText.LabelResourceID = "DepartmentSelect";
                    break;
            }

            // The lists are built only on the first request, so a postback keeps the user's
            // choices for OkIcon_Click instead of resetting them.
            if (!IsPostBack)
            {
                ddlTicketAction.Items.Clear();
                ddlChatAction.Items.Clear();

                // "-1" is the placeholder, and "0" is the value ProcessGroup reads as purge.
                ddlTicketAction.Items.Add(GlobalStrings.ChooseOne, "-1");
                ddlChatAction.Items.Add(GlobalStrings.ChooseOne, "-1");

                ddlTicketAction.Items.Add(GlobalStrings.Purge, "0");
                ddlChatAction.Items.Add(GlobalStrings.Purge, "0");

                List<DepartmentEntity> allDepts = DepartmentCache.GetAll();
                List<GroupEntity> allGroups = GroupCache.GetAll();

                // Departments that are internal or deleted are skipped, and so is the department
                // being deleted. Each remaining department contributes its own groups that are
                // neither internal, deleted nor the group being deleted. Example: when group 5 of
                // department 2 is deleted and that department holds groups 5 and 6, only
                // "department 2 / group 6" is offered.
                foreach (DepartmentEntity d in allDepts) 
                {
                    if (d.IsInternal || d.IsDeleted) 
                    {
                        continue;                    
                    }
                    if (Mode == DeleteType.Department && d.DepartmentID == ID) 
                    {
                        continue;
                    }

                    foreach (GroupEntity g in allGroups) 
                    {
                        if (g.IsInternal || g.IsDeleted) 
                        {
                            continue;
                        }
                        if (g.DepartmentID != d.DepartmentID) 
                        {
                            continue;
                        }
                        if (Mode == DeleteType.Group && g.GroupID == ID) 
                        {
                            continue;
                        }

                        // The text wraps the translated "department / group" names in the
                        // TransferTo format. The value is the group ID that ProcessGroup later
                        // resolves through GroupCache.Get, and the same ListItem instance goes
                        // into both lists.
                        ListItem newItem = new ListItem(string.Format(BridaNix.Data.Strings.UserControls.Popups.frmDeleteTransfer.TransferTo, string.Format("{0} / {1}", TranslationHelper.GetTranslation(d.DisplayName), TranslationHelper.GetTranslation(g.GroupName))), g.GroupID.ToString());
                        ddlTicketAction.Items.Add(newItem);
                        ddlChatAction.Items.Add(newItem);
                    }
                }
            }
        }

        /// <summary>
        /// Confirms the deletion, handling the group's tickets and chats first.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">div argument.</param>
        protected void OkIcon_Click(object sender, EventArgs e)
        {
            if (!UserHelper.ManagementUser.IsLocalAgent)
            {
                return;
            }

            // When validation fails, nothing is deleted and the popup stays open.
            if (!ValidateSettings())
            {
                return;
            }

            // int.Parse relies on the values being the "-1", "0" or group-ID strings added in
            // Page_Load.
            int ticketAction = int.Parse(ddlTicketAction.SelectedValue);
            int chatAction = int.Parse(ddlChatAction.SelectedValue);

            // Tickets and chats are handled before the deletion because ProcessGroup returns early
            // for a group that is already marked deleted. In department mode every group of the
            // department is processed first, and then the department itself is deleted.
            switch (Mode)
            {
                case DeleteType.Group:
                    ProcessGroup(GroupCache.Get(ID), ticketAction, chatAction);
                    GroupEntity.DeleteGroup(ID);
                    break;
                case DeleteType.Department:
                    foreach (GroupEntity g in GroupCache.GetByDepartment(ID))
                    {
                        ProcessGroup(g, ticketAction, chatAction);
                    }
                    DepartmentEntity.DeleteDepartment(ID);
                    break;
            }

            // This runs after either kind of deletion and closes the popup.
            System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", "ClosePopup();", true);
        }

        /// <summary>
        /// Transfers or purges data from a deleted group.
        /// </summary>
        /// <param name="grp">Group being deleted</param>
        /// <param name="ticketAction">Ticket action taken</param>
        /// <param name="chatAction">Chat action taken</param>
        public void ProcessGroup(GroupEntity grp, int ticketAction, int chatAction)
        {
            // A group that is already deleted is skipped, and its tickets and chats are left where
            // they are.
            if (grp.IsDeleted)
            {
                return;
            }

            // 0 purges. Any other value is used as the target group ID. Example: ticketAction 12
            // loads group 12 and moves the tickets to that group's department and to group 12.
            if (ticketAction == 0)
            {
                PurgeTickets(grp.DepartmentID, grp.GroupID);
            }
            else
            {
                GroupEntity ge = GroupCache.Get(ticketAction);
                TransferTickets(grp.DepartmentID, grp.GroupID, ge.DepartmentID, ge.GroupID);
            }

            if (chatAction == 0)
            {
                PurgeChats(grp.DepartmentID, grp.GroupID);
            }
            else
            {
                GroupEntity ge = GroupCache.Get(chatAction);
                TransferChats(grp.DepartmentID, grp.GroupID, ge.DepartmentID, ge.GroupID);
            }
        }

        /// <summary>
        /// Transfers Tickets
        /// </summary>
        /// <param name="departmentID">current DepartmentID</param>
        /// <param name="groupID">GroupID</param>
        /// <param name="targetDepartmentID">target departmentID</param>
        /// <param name="targetGroupID">target groupID</param>
        public void TransferTickets(int departmentID, int groupID, int targetDepartmentID, int targetGroupID)
        {
            // Finds the tickets of this department and group that are not flagged deleted. The
            // search runs under the current management user's ID.
            TicketSearchParameters parms = new TicketSearchParameters()
            {
                GroupID = groupID,
                DepartmentID = departmentID,
                IsDeleted = false
            };

            List<TicketEntity> tickets = TicketLists.AdvancedSearch(parms, UserHelper.ManagementUser.UserID);

            foreach (TicketEntity t in tickets)
            {
                // Tickets are transferred one at a time, with the management user as the actor and
                // the agent web interface recorded as the source.
                TicketAssignments.TransferTicket(t, UserHelper.ManagementUser.UserID, targetDepartmentID, targetGroupID, 0, InterfaceUsedTypes.AgentWebInterface, null);
            }
        }

        /// <summary>
        /// Purges tickets
        /// </summary>
        /// <param name="departmentID">current DepartmentID</param>
        /// <param name="groupID">GroupID</param>
        public void PurgeTickets(int departmentID, int groupID)
        {
            TicketSearchParameters parms = new TicketSearchParameters()
            {
                GroupID = groupID,
                DepartmentID = departmentID,
                IsDeleted = false
            };
            List<TicketEntity> tickets = TicketLists.AdvancedSearch(parms, UserHelper.ManagementUser.UserID);

            foreach (TicketEntity t in tickets)
            {
                // Each matched ticket is purged by its ticket ID.
                TicketEntity.PurgeFromDatabase(t.TicketID);
            }
        }

        /// <summary>
        /// Transfers Chats
        /// </summary>
        /// <param name="departmentID">current DepartmentID</param>
        /// <param name="groupID">GroupID</param>
        /// <param name="targetDepartmentID">target departmentID</param>
        /// <param name="targetGroupID">target groupID</param>
        public void TransferChats(int departmentID, int groupID, int targetDepartmentID, int targetGroupID)
        {
            ChatSearchParameters parms = new ChatSearchParameters()
            {
                GroupID = groupID,
                DepartmentID = departmentID,
                IsDeleted = false
            };
            List<ChatEntity> chats = ChatLists.AdvancedSearch(parms, UserHelper.ManagementUser.UserID);

            foreach (ChatEntity c in chats)
            {
                // Chats are transferred by chat number, not by chat ID. The same actor and
                // interface are used as for tickets.
                ChatHelper.TransferChat(c.ChatNumber, UserHelper.ManagementUser.UserID, targetDepartmentID, targetGroupID, 0, string.Empty, InterfaceUsedTypes.AgentWebInterface);
            }
        }

        /// <summary>
        /// Purges Chats
        /// </summary>
        /// <param name="departmentID">current DepartmentID</param>
        /// <param name="groupID">GroupID</param>
        public void PurgeChats(int departmentID, int groupID)
        {
            ChatSearchParameters parms = new ChatSearchParameters()
            {
                GroupID = groupID,
                DepartmentID = departmentID,
                IsDeleted = false
            };
            List<ChatEntity> chats = ChatLists.AdvancedSearch(parms, UserHelper.ManagementUser.UserID);

            foreach (ChatEntity c in chats)
            {
                // Unlike a transfer, a purge addresses each chat by its ChatID.
                ChatEntity.PurgeFromDatabase(c.ChatID);
            }
        }

        /// <summary>
        /// Gets the Type of deleting
        /// </summary>
        public DeleteType Mode
        {
            get
            {
                // Group is the default, so a missing or unrecognised "type" value deletes a group.
                DeleteType type = DeleteType.Group;

                string t = Request.QueryString["type"] ?? "";

                if (t.EqualsInvariant("department"))
                {
                    type = DeleteType.Department;
                }

                return type;
            }
        }

        /// <summary>
        /// Gets the ID of the group or department being deleted.
        /// </summary>
        public new int ID
        {
            get
            {
                int id = 0;
                string msgId = Request.QueryString["id"] ?? "";

                // A failed parse leaves id at 0, which OnInit treats as invalid. This int property
                // hides the page's string ID within this class.
                int.TryParse(msgId, out id);

                return id;
            }
        }
    }
}
