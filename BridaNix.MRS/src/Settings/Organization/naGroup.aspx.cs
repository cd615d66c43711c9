/*
 * Runs an edit page for one group: its name, department, ticket distribution method, ticket and
 * chat time estimates, custom fields and member list. All edits live in a SessionGroupSettings
 * object held in session state, keyed by a guid that is kept in ViewState or passed as the "sguid"
 * query value. On first load, the page fills that object from the database when a GroupId is
 * given, and the form controls are then filled from it. Before each trip to the member page, and
 * before saving, the form values are copied back into it. Member removals stay in that object
 * until TrySaveToDatabase writes the group, the time estimates, the custom fields, the pending
 * deletions and then the changed members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using Telerik.Web.UI.Calendar;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;

using BridaNix.HelperClasses;


// ReSharper disable once CheckNamespace
namespace BridaNix.MRS.Settings.Organization
{
    public partial class frmGroup : BridaNix.MRS.HelperClasses.CustomPage
    {
        #region User_Interface_Methods

            #region Event_Handling
        /// <summary>
        /// Hooks the button handlers and Page_Load before base.OnInit runs, so they are in place
        /// for this request's Load and postback events; the custom field viewer is set to group
        /// level here, before Page_Load gives it a group id.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            btnDelete.Click += btnDelete_Click;
            btnAdd.Click += btnAdd_Click;
            btnEdit.Click += btnEdit_Click;
            btnSave.Click += btnSave_Click;

            CustomFieldViewer.Level = UserControls.GlobalCustomFieldLevel.Group;
            Load += Page_Load;

            base.OnInit(e);
        }

        #region String_Properties

        /// <summary>
        /// Grabs the javascript postback string from the Edit button so that events
        /// can be fired from the client side
        /// </summary>
        public string EditButtonPostbackScript
        {
            get { return ClientScript.GetPostBackEventReference(btnEdit, ""); }
        }
        #endregion

        #region Main_Events
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = BridaNix.Data.GlobalStrings.Groups;

            // The tab strip switches the multipage by its UniqueID, so the two controls change
            // pages together.
            TabStrip.MultiPageID = MP1.UniqueID;

            ReturnIcon.NavigateURL = "frmGroups.aspx";

            // Runs on every load, postbacks included, and ties the grid's context menu to the Edit
            // and Delete buttons.
            HyperContextMenu1.CreateMenu(HyperGrid1, (sender1, args) => { }, new Control[] { btnEdit, btnDelete });

            if (!IsPostBack)
            {
                var groupId = GetQueryInt("GroupId");
                // Reloads only when the session object has no group yet, so values already copied
                // into the session, for example by SaveFormValuesToSession before going to the
                // member page, are not overwritten by database values; a GroupId of 0 or a missing
                // one means a new group.
                if (groupId != 0 && Instance.group == null)
                {
                    Instance.LoadFromDatabase(groupId);
                }

                // The lists must be filled before LoadGroup, which selects values in
                // ddlTicketDistributionMethod and ddlDepartment that must already exist as items.
                SetupDropDownLists();
                LoadDepartments();
                LoadGroup();
                GenerateGrid();

                if (Instance.isInDatabase)
                {
                    // Only a group that is already saved has its id given to the custom field
                    // viewer.
                    CustomFieldViewer.DivisionID = Instance.group.GroupID;
                }

                // "tab=users" opens the second tab; the strip and the multipage both get index 1
                // so they stay in step.
                if (Request["tab"] == "users")
                {
                    TabStrip.SelectedIndex = 1;
                    MP1.SelectedIndex = 1;
                }
            }
        }

        private void SetupDropDownLists()
        {
            // Each item's value is the integer value of the enum member, which is what LoadGroup
            // matches against and what SaveFormValuesToSession reads back with int.Parse.
            ddlTicketDistributionMethod.Items.Add(BridaNix.Data.GlobalStrings.UseDefault, (int)BridaNix.Data.Enums.TicketDistributionMethods.UseDefault);
            ddlTicketDistributionMethod.Items.Add(BridaNix.Data.GlobalStrings.TicketMethod_RoundRobin, (int)BridaNix.Data.Enums.TicketDistributionMethods.RoundRobin);
            ddlTicketDistributionMethod.Items.Add(BridaNix.Data.GlobalStrings.TicketMethod_ServiceOriented, (int)BridaNix.Data.Enums.TicketDistributionMethods.ServiceOriented);
            ddlTicketDistributionMethod.Items.Add(BridaNix.Data.GlobalStrings.TicketMethod_CherryPicking, (int)BridaNix.Data.Enums.TicketDistributionMethods.CherryPicking);
        }

        private void LoadDepartments()
        {
            ddlDepartment.Items.Clear();
            // The first entry has an empty value, so if it stays selected,
            // SaveFormValuesToSession's TryParse fails and the department becomes 0.
            ddlDepartment.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.ChooseOne, ""));

            var departments = BridaNix.Data.DepartmentEntity.GetAll();
            foreach (var department in departments)
            {
                //Don't show deleted or internal departments
                if (department.IsDeleted || department.IsInternal)
                    continue;

                ddlDepartment.Items.Add(BridaNix.HelperClasses.Translation.TranslationHelper.GetTranslation(department.DisplayName), department.DepartmentID);
            }

            // The department can be chosen only for a group that is not saved yet; this matches
            // SaveFormValuesToSession, which writes DepartmentID only while isInDatabase is false.
            ddlDepartment.ReadOnly = Instance.isInDatabase;
        }

        private void LoadGroup()
        {
            // These defaults show only while the session has no group; with the N1 format, 3 shows
            // as "3.0" and 0.5 as "0.5", using the current culture's decimal separator.
            txtTicketEstimateCreated.Text       = string.Format("{0:N1}", 0);
            txtTicketEstimateTransferred.Text   = string.Format("{0:N1}", 3);
            txtTicketEstimateIncomingMsg.Text   = string.Format("{0:N1}", 3);
            txtTicketEstimateOutgoingMsg.Text   = string.Format("{0:N1}", 5);

            txtChatEstimateStarted.Text         = string.Format("{0:N1}", 0);
            txtChatEstimateTransferred.Text     = string.Format("{0:N1}", 2);
            txtChatEstimateIncomingMsg.Text     = string.Format("{0:N1}", 0.5);
            txtChatEstimateOutgoingMsg.Text     = string.Format("{0:N1}", 1);

            if (Instance.group != null)
            {
                txtName.Text = Instance.group.GroupName;
                // The stored method is an int, so its ToString matches the integer item values
                // added in SetupDropDownLists.
                SetListValue(ddlTicketDistributionMethod.DropDownList, Instance.group.TicketDistributionMethod.ToString());
                ddlDepartment.SelectedValue = Instance.group.DepartmentID.ToString();

                // These values replace the defaults above; a saved group with no stored estimate
                // for an event shows the session field's starting value of 0, not the default.
                txtTicketEstimateCreated.Text        = string.Format("{0:N1}", Instance.timeEstimate_TicketCreated);
                txtTicketEstimateTransferred.Text    = string.Format("{0:N1}", Instance.timeEstimate_TicketTransfer);
                txtTicketEstimateIncomingMsg.Text    = string.Format("{0:N1}", Instance.timeEstimate_TicketIncomingMessage);
                txtTicketEstimateOutgoingMsg.Text    = string.Format("{0:N1}", Instance.timeEstimate_TicketOutgoingMessage);
                
                txtChatEstimateStarted.Text          = string.Format("{0:N1}", Instance.timeEstimate_ChatStarted);
                txtChatEstimateTransferred.Text      = string.Format("{0:N1}", Instance.timeEstimate_ChatTransfer);
                txtChatEstimateIncomingMsg.Text      = string.Format("{0:N1}", Instance.timeEstimate_ChatIncomingMessage);
                txtChatEstimateOutgoingMsg.Text      = string.Format("{0:N1}", Instance.timeEstimate_ChatOutgoingMessage);

                CustomFieldViewer.SetGroupCustomFieldValues(Instance.customFieldValues);
            }
        }
        protected void btnSave_Click(object sender, EventArgs e)
        {
            if (SaveGroup())
            {
                // The redirect happens only after a successful save; on failure the page stays
                // with ResultFailure set, and the grid is built again from the session list.
                Response.Redirect(ReturnIcon.NavigateURL);
            }
            else
            {
                GenerateGrid();
            }
        }
        #endregion

        #region USERS_IN_GROUP_EVENTS_AND_METHODS

        #region EVENTS

        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        /// <summary>
        /// This is what happens when the "User" button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // Copies the unsaved form values into the session first, so they survive the trip to
            // the member page; sguid carries the key of that session object.
            SaveFormValuesToSession();

            Response.Redirect(string.Format("frmUserInGroup.aspx?sguid={0}", Instance.guid));
        }

        /// <summary>
        /// This is what happens when the Edit Button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnEdit_Click(object sender, EventArgs e)
        {
            // With nothing checked, the grid is only rebuilt and the page stays as it is.
            if (HyperGrid1.CheckedRows == null || HyperGrid1.CheckedRows.Count == 0)
            {
                GenerateGrid();
                return;
            }

            SaveFormValuesToSession();

            // Only the first checked row is edited; its value is the member's UserIndex, that is,
            // its current position in the session list.
            var editUrl = string.Format("{0}Settings/Organization/frmUserInGroup.aspx?user={1}&sguid={2}", EvbeDex.Web.WebPath.VirtualAppPath, HyperGrid1.CheckedRows[0], Instance.guid);

            Response.Redirect(editUrl);
        }

        /// <summary>
        /// This is what happens when the Delete button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // Removals change only the session list; nothing is deleted from the database until
            // the group is saved.
            if (HyperGrid1.CheckedRows != null && HyperGrid1.CheckedRows.Count > 0)
            {
                // Remove from the highest index down so earlier removals don't shift later ones
                foreach (int userContainerIndex in HyperGrid1.CheckedRowIntegers.OrderByDescending(index => index))
                {
                    Instance.DeleteUsersInGroupContainer(userContainerIndex);
                }
            }

            GenerateGrid();
        }
        #endregion
        #endregion
        #endregion

        #region Main Methods
        /// <summary>
        /// Order matters: validation comes first, then the form is copied into the session, because
        /// TrySaveToDatabase reads only from the session object; the exception passed by ref is
        /// filled on failure but not shown, and only the generic FailedToSave text is reported.
        /// </summary>
        protected bool SaveGroup()
        {
            if (!ValidateSettings()) return false;

            SaveFormValuesToSession();

            var e = new Exception();
            if (!Instance.TrySaveToDatabase(ref e))
            {
                ResultFailure = BridaNix.Data.GlobalStrings.FailedToSave;
                return false;
            }

            return true;
        }
        #endregion

        #region Private Methods



        private void SaveFormValuesToSession()
        {
            // If the group has not been set, make a new a one!
            if (Instance.group == null)
                Instance.group = new BridaNix.Data.GroupEntity { GroupID = BridaNix.Data.GroupEntity.GetNewGroupID() };

            // Only set the DepartmentID if the group is a new entry
            if (!Instance.isInDatabase)
            {
                var deptId = 0;
                // An empty or non-numeric selection, such as the "choose one" entry, gives
                // department 0.
                if (int.TryParse(ddlDepartment.SelectedValue, out deptId))
                {
                    Instance.group.DepartmentID = deptId;
                }
                else
                {
                    Instance.group.DepartmentID = 0;
                }
            }
            
            // Store the DepartmentID regardless of the database status,
            // because the UsersInGroup need to always have it
            Instance.departmentId = Instance.group.DepartmentID;

            Instance.group.GroupName = txtName.Text;
            // Throws if the selected value is not an integer; every item added in
            // SetupDropDownLists has an integer value.
            Instance.group.TicketDistributionMethod = int.Parse(ddlTicketDistributionMethod.SelectedValue);

            Instance.timeEstimate_TicketCreated           = txtTicketEstimateCreated.DoubleValue;
            Instance.timeEstimate_TicketTransfer          = txtTicketEstimateTransferred.DoubleValue;
            Instance.timeEstimate_TicketIncomingMessage   = txtTicketEstimateIncomingMsg.DoubleValue;
            Instance.timeEstimate_TicketOutgoingMessage   = txtTicketEstimateOutgoingMsg.DoubleValue;

            Instance.timeEstimate_ChatStarted             = txtChatEstimateStarted.DoubleValue;
            Instance.timeEstimate_ChatTransfer            = txtChatEstimateTransferred.DoubleValue;
            Instance.timeEstimate_ChatIncomingMessage     = txtChatEstimateIncomingMsg.DoubleValue;
            Instance.timeEstimate_ChatOutgoingMessage     = txtChatEstimateOutgoingMsg.DoubleValue;

            // Custom field values are read with the current group and department ids, which were
            // set just above.
            Instance.customFieldValues = CustomFieldViewer.GetGroupCustomFieldValues(Instance.group.GroupID, Instance.group.DepartmentID);
        }
        #endregion

        #region USERS_IN_GROUP_METHODS

        /// <summary>
        /// Used to populate the grid with data from the session object, which would have been
        /// recently updated with data from the database, and merged with any unsaved values
        /// that the user had not yet committed
        /// * Quick Tip. If you add new columns, make sure they also get added to this grid setup
        /// </summary>
        private void GenerateGrid()
        {
            // Columns are rebuilt before binding, so the grid matches the shape of the anonymous
            // rows below.
            SetupGrid();

            // Reading UsersInGroup renumbers the containers, so each UserIndex equals the member's
            // current position in the session list.
            var members = from item in Instance.UsersInGroup
                         select new
                                    {
                                        UserIndex = item.index,
                                        item.user.UserName,
                                        item.user.TicketWeight,
                                        item.user.MaxNewTickets,
                                        ChatAvailable = item.user.ChatWeight > 0 ? BridaNix.Data.GlobalStrings.Yes : BridaNix.Data.GlobalStrings.No
                        };

            HyperGrid1.QuickBind(members.ToArray());
        }

        /// <summary>
        /// Houses all of the logic for creating the HyperGrid1
        /// </summary>
        public void SetupGrid()
        {
            // Clearing first keeps repeated calls from GenerateGrid from adding duplicate columns.
            HyperGrid1.Columns.Clear();

            // The {0} placeholder takes each row's UserIndex, and the session guid is added once,
            // so a double-click opens the same member page as btnEdit.
            var urlCol = new HGUrlColumn("UserIndex", "~/Settings/Organization/frmUserInGroup.aspx?user={0}&sguid=" + Instance.guid);
            HyperGrid1.Columns.Add(urlCol);
            HyperGrid1.DoubleClickUrlColumn = urlCol;
            HyperGrid1.DoubleClickCallback = "DoubleClickBehavior";

            // The checkbox column is bound to UserIndex, so CheckedRows and CheckedRowIntegers
            // hold list positions; btnEdit and btnDelete depend on this.
            HyperGrid1.AddColumn(new HGCheckBoxColumn("UserIndex"));
            HyperGrid1.AddColumn(new HGDataColumn("UserName", BridaNix.Data.GlobalStrings.Agent));
            HyperGrid1.AddColumn(new HGNumberColumn("TicketWeight", BridaNix.Data.Strings.Settings.Organization.frmGroup.TicketWeight));
            HyperGrid1.AddColumn(new HGNumberColumn("MaxNewTickets", BridaNix.Data.Strings.Settings.Organization.frmGroup.MaxNewTickets));
            HyperGrid1.AddColumn(new HGDataColumn("ChatAvailable", BridaNix.Data.Strings.Settings.Organization.frmGroup.ChatAvailable));

            // The last column added is ChatAvailable, so the Yes/No text is centered.
            HyperGrid1.LastColumn.HorizontalAlign = HorizontalAlign.Center;
        }
        #endregion

        #endregion

        #region Controls
        #region Public Properties
        /// <summary>
        /// Use this property to get a consistant way of getting the session guid for this control
        /// </summary>
        public Guid InstanceID
        {
            // Order of preference: the guid already in ViewState, then the "sguid" query value,
            // then a new guid; the result is always written back to ViewState, so later reads and
            // postbacks of this page reuse the same key.
            get
            {
                //Check to see if it is already saved in the viewstate
                var requestedInstanceGUID = Guid.NewGuid();
                string ssguid = ViewState["sguid"] as string ?? "";
                if (ssguid.Length > 0)
                {
                    requestedInstanceGUID = new Guid(ssguid); 
                }
                else if (Request.QueryGuid("sguid") != null)
                {
                    requestedInstanceGUID = (Guid)Request.QueryGuid("sguid");
                }

                ViewState["sguid"] = requestedInstanceGUID.ToString();

                //Return the guid
                return requestedInstanceGUID;
            }
        }

        /// <summary>
        /// Caches the session object for the life of this page object, so the session is looked up
        /// once per request.
        /// </summary>
        private SessionGroupSettings _instance;

        /// <summary>
        /// The group settings kept in the session for this page instance
        /// </summary>
        public SessionGroupSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = SessionGroupSettings.GetInstance(InstanceID);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Marked Serializable because it is held by SessionGroupSettings, which is kept in session
        /// state.
        /// </summary>
        [Serializable]
        public class UsersInGroupContainer
        {
            public BridaNix.Data.UserInGroupEntity user;
            /// <summary>
            /// Set for members loaded from the database; only these are queued for database
            /// deletion when removed.
            /// </summary>
            public bool isInDatabase;
            /// <summary>
            /// Only containers with this flag are written by SaveUsersInGroupToDatabase; containers
            /// loaded from the database start with it false.
            /// </summary>
            public bool isDirty;
            /// <summary>
            /// Written by the UsersInGroup getter, so it holds the position from the last read, not
            /// a stable id.
            /// </summary>
            public int index;
        }

        [Serializable]
        public class SessionGroupSettings
        {
            #region Members
                /// <summary>
                /// Removed members that exist in the database, waiting for deletion on the next
                /// save.
                /// </summary>
                private List<UsersInGroupContainer> usersInGroupDeletionList = new List<UsersInGroupContainer>();
                /// <summary>
                /// The current members in display order; grid indexes refer to positions in this
                /// list.
                /// </summary>
                private List<UsersInGroupContainer> usersInGroupList = new List<UsersInGroupContainer>();

            public Guid guid;

            public UsersInGroupContainer[] UsersInGroup
            {
                get
                {
                    // ToArray copies the list but not the containers, so the index set below is
                    // written to the stored containers themselves.
                    UsersInGroupContainer[] ugContainerArray = usersInGroupList.ToArray();
                    for (int n = 0; n < ugContainerArray.Length; n++)
                    {
                        ugContainerArray[n].index = n;
                    }
                    return ugContainerArray;
                }

            }
            #endregion

            public static SessionGroupSettings GetInstance(Guid InstanceID)
            {
                SessionGroupSettings sgs = null;
                // The session key is the guid in "n" format, which is 32 hex digits with no
                // hyphens.
                sgs = HttpContext.Current.Session[InstanceID.ToString("n")] as SessionGroupSettings;
                if (sgs == null)
                {
                    // When no object exists under that key, a new empty one is created and stored,
                    // so callers always get an instance back.
                    sgs = new SessionGroupSettings() { guid = InstanceID };
                    HttpContext.Current.Session[sgs.guid.ToString("n")] = sgs;
                }

                return sgs;
            }
            
            /// <summary>
            /// Returns the container at the given index, or null when the index is out of range
            /// </summary>
            /// <returns></returns>
            public UsersInGroupContainer GetUsersInGroupContainer(int userIndex)
            {
                if (userIndex < 0 || usersInGroupList.Count <= userIndex) return null;

                return usersInGroupList[userIndex];
            }

            public void AddUsersInGroupContainer(UsersInGroupContainer userContainer)
            {
                usersInGroupList.Add(userContainer);
            }

            public void DeleteUsersInGroupContainer(int deletionIndex)
            {
                // An index out of range is ignored.
                if (deletionIndex < 0 || deletionIndex >= usersInGroupList.Count) return;

                var deleteMe = usersInGroupList[deletionIndex];
                usersInGroupList.RemoveAt(deletionIndex);

                // A member that was never saved is just dropped from the list; only saved members
                // need database work.
                if (deleteMe.isInDatabase)
                {
                    usersInGroupDeletionList.Add(deleteMe);
                }
                
            }


            /// <summary>
            /// Null until LoadFromDatabase finds the group or SaveFormValuesToSession creates a new
            /// one; TrySaveToDatabase fails when it is still null.
            /// </summary>
            public BridaNix.Data.GroupEntity group;
            public int departmentId;
            /// <summary>
            /// Set by LoadFromDatabase and by a successful group.Save; while false, the department
            /// can still be changed.
            /// </summary>
            public bool isInDatabase;

            /// <summary>
            /// Null values are skipped when saving, so a null leaves any stored estimate as it is.
            /// </summary>
            public double? timeEstimate_TicketCreated = 0;
            public double? timeEstimate_TicketTransfer = 0;
            public double? timeEstimate_TicketIncomingMessage = 0;
            public double? timeEstimate_TicketOutgoingMessage = 0;

            public double? timeEstimate_ChatStarted = 0;
            public double? timeEstimate_ChatTransfer = 0;
            public double? timeEstimate_ChatIncomingMessage = 0;
            public double? timeEstimate_ChatOutgoingMessage = 0;

            public List<BridaNix.Data.CustomDataFieldForGroupEntity> customFieldValues = new List<BridaNix.Data.CustomDataFieldForGroupEntity>();

            public bool TrySaveToDatabase(ref Exception refEx)
            {
                try
                {
                    if (group == null)
                    {
                        refEx = new Exception("Group has not been set");
                        return false;
                    }

                    // The group is saved first, so the ids used below refer to a stored group;
                    // isInDatabase is set right after, so if a later step throws, the department
                    // is already locked for the next try.
                    group.Save();
                    isInDatabase = true;

                    var departmentId = group.DepartmentID;
                    var groupId = group.GroupID;

                    //Save the time estimates
                    SetTimeEstimate(departmentId, groupId, BridaNix.Data.EventTypeEntity.EventTypes.Ticket_Created,          timeEstimate_TicketCreated);
                    SetTimeEstimate(departmentId, groupId, BridaNix.Data.EventTypeEntity.EventTypes.Ticket_Transfer,       timeEstimate_TicketTransfer);
                    SetTimeEstimate(departmentId, groupId, BridaNix.Data.EventTypeEntity.EventTypes.Ticket_IncomingMessage,   timeEstimate_TicketIncomingMessage);
                    SetTimeEstimate(departmentId, groupId, BridaNix.Data.EventTypeEntity.EventTypes.Ticket_OutgoingMessage,   timeEstimate_TicketOutgoingMessage);

                    SetTimeEstimate(departmentId, groupId, BridaNix.Data.EventTypeEntity.EventTypes.Chat_Started,            timeEstimate_ChatStarted);
                    SetTimeEstimate(departmentId, groupId, BridaNix.Data.EventTypeEntity.EventTypes.Chat_Transfer,        timeEstimate_ChatTransfer);
                    SetTimeEstimate(departmentId, groupId, BridaNix.Data.EventTypeEntity.EventTypes.Chat_IncomingMessage,    timeEstimate_ChatIncomingMessage);
                    SetTimeEstimate(departmentId, groupId, BridaNix.Data.EventTypeEntity.EventTypes.Chat_OutgoingMessage,    timeEstimate_ChatOutgoingMessage);

                    foreach (var customField in customFieldValues)
                    {
                        // Every custom field value is stamped with the saved group's ids before it
                        // is written.
                        customField.GroupID = groupId;
                        customField.DepartmentID = departmentId;
                    }
                    BridaNix.Data.CustomDataFieldForGroupEntity.SaveNewFieldValuesForGroup(groupId, customFieldValues);

                    // Deletions run before saves; a failing user step stops the save and is
                    // reported as a failure.
                    DeleteUsersInGroupFromDatabase();
                    SaveUsersInGroupToDatabase();
                }
                catch (Exception ex)
                {
                    refEx = ex;
                    return false;
                }

                return true; 
            }


            private void DeleteUsersInGroupFromDatabase()
            {
                // Loops over a copy, because entries are removed from the list inside the loop.
                foreach (var ugContainer in usersInGroupDeletionList.ToList())
                {
                    DeleteUserInGroupFromDatabase(ugContainer);
                    usersInGroupDeletionList.Remove(ugContainer);
                }
                // Only reached when all deletes succeeded; a failed delete stays for a later save.
                usersInGroupDeletionList.Clear();

            }

            /// <summary>
            /// Deletes relations and updates the users in a group that are to be deleted,
            /// as well as assign the users' tickets to "Ticket Queue"
            /// </summary>
            /// <param name="ugContainer"></param>
            private void DeleteUserInGroupFromDatabase(UsersInGroupContainer ugContainer)
            {
                try
                {
                    var user = ugContainer.user;

                    // The steps run in this order: the user's weights and active flags are cleared
                    // and saved, their tickets are handed to the user queue, and only then is the
                    // group relation deleted; if a step throws, the steps before it stay done.
                    user.TicketWeight = 0;
                    user.ChatWeight = 0;
                    user.IsActiveForChats = false;
                    user.IsActiveForTickets = false;
                    user.Save();

                    BridaNix.HelperClasses.BusinessLogic.TicketHandling.HandoffTickets(ugContainer.user.UserID, group.GroupID, group.GroupID, BridaNix.Data.UserEntity.User_Queue, true);
                    
                    BridaNix.Data.UserInGroupEntity.DeleteRelation(group.GroupID, ugContainer.user.UserID);
                }
                catch
                {
                    // Rethrows unchanged, so the failure reaches TrySaveToDatabase, which reports
                    // it as a failed save.
                    throw;
                }
            }


            private void SaveUsersInGroupToDatabase()
            {
                // Only containers marked dirty are written; others are left as they are in the
                // database.
                foreach (var ugContainer in usersInGroupList)
                {
                    if (ugContainer.isDirty)
                    {
                        SaveUserInGroupToDatabase(ugContainer);
                    }
                }
            }

            private void SaveUserInGroupToDatabase(UsersInGroupContainer ugContainer)
            {
                try
                {
                    // The group and department ids are stamped at save time, so a member added
                    // before the group had its final department gets the current one.
                    ugContainer.user.GroupID = group.GroupID;
                    ugContainer.user.DepartmentID = group.DepartmentID;
                    ugContainer.user.Save();
                }
                catch
                {
                    throw;
                }
            }

            public void LoadFromDatabase(int idGroup)
            {
                // If the group is not found, the method returns and leaves isInDatabase false and
                // group null, so the page shows the defaults for a new group.
                group = BridaNix.Data.GroupEntity.GetByGroupID(idGroup);
                if (group == null)
                {
                    return;
                }

                isInDatabase = true;
                departmentId = group.DepartmentID;

                //Get the time estimates
                var groupWeightMap = BridaNix.Data.TimeEstimateEntity.GetGroupWeights(group.DepartmentID, group.GroupID);
                // Only event types that have a stored weight overwrite a field; the others keep
                // their current values, 0 for a new object.
                foreach (var weight in groupWeightMap)
                {
                    switch (weight.Key)
                    {
                        case BridaNix.Data.EventTypeEntity.EventTypes.Ticket_Created: timeEstimate_TicketCreated = weight.Value; break;
                        case BridaNix.Data.EventTypeEntity.EventTypes.Ticket_Transfer: timeEstimate_TicketTransfer = weight.Value; break;
                        case BridaNix.Data.EventTypeEntity.EventTypes.Ticket_IncomingMessage: timeEstimate_TicketIncomingMessage = weight.Value; break;
                        case BridaNix.Data.EventTypeEntity.EventTypes.Ticket_OutgoingMessage: timeEstimate_TicketOutgoingMessage = weight.Value; break;
                        
                        case BridaNix.Data.EventTypeEntity.EventTypes.Chat_Started: timeEstimate_ChatStarted = weight.Value; break;
                        case BridaNix.Data.EventTypeEntity.EventTypes.Chat_Transfer: timeEstimate_ChatTransfer = weight.Value; break;
                        case BridaNix.Data.EventTypeEntity.EventTypes.Chat_IncomingMessage: timeEstimate_ChatIncomingMessage = weight.Value; break;
                        case BridaNix.Data.EventTypeEntity.EventTypes.Chat_OutgoingMessage: timeEstimate_ChatOutgoingMessage = weight.Value; break;
                    }
                }

                // The member list is rebuilt from the database; every container is marked as
                // stored and not dirty, so a save without changes writes no members.
                usersInGroupList.Clear();
                var users = BridaNix.Data.UserInGroupEntity.GetByGroupID(group.GroupID);
                foreach (var user in users)
                {
                    var ugc = new UsersInGroupContainer
                                  {
                                      user = user,
                                      isInDatabase = true
                                  };
                    usersInGroupList.Add(ugc);
                }
            }
            
            private void SetTimeEstimate(int departmentId, int groupId, BridaNix.Data.EventTypeEntity.EventTypes eventType, double? minutes)
            {
                // A null estimate writes nothing; any other value is added or updated for this
                // department, group and event type.
                if (minutes == null) return;

                BridaNix.Data.TimeEstimateEntity.AddOrUpdate(departmentId, groupId, eventType, minutes.Value);
            }

        }
        #endregion
        #endregion
    }
}
