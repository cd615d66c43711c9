/*
 * Builds a department dashboard with one grid row per department that is neither internal nor
 * deleted, sorted by display name. OnInit runs on every request and fills six static
 * per-department dictionaries (active chats, open tickets, and total and active ticket and chat
 * agents) that GroupData reads by department ID, so it must run before GenerateGrid. Page_Load,
 * the refresh button and the regenerate events all call GenerateGrid, which redefines the columns
 * and rebinds the rows. Call figures are not preloaded; each row computes them from VoIP accounts,
 * a user setting and heartbeat state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;

namespace BridaNix.MRS.Settings
{
    public partial class frmActiveDepartmentLists : CustomPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if the master page is of another type.
            Title = GlobalStrings.DepartmentDashboard;
            ((EvbeDex.MasterPages.V5.Inner)this.Page.Master).HideTitleBar = true;
            // Runs on first load and on every postback, so the grid always reflects freshly
            // queried counts.
            GenerateGrid();
                    }

        /// <summary>
        /// OnInit - Override of Page OnInit
        /// </summary>
        /// <param name="e">e</param>
        protected override void OnInit(EventArgs e)
        {
            // All six dictionaries are keyed by department ID and loaded before base.OnInit.
            ActiveChats = ChatEntity.GetActiveChatCountsByDepartment();
            ActiveTickets = TicketEntity.GetOpenTicketsByDepartment();
            TotalTicketAgents = UsersInGroupEntity.GetTotalTicketAgentsByDepartment();
            TotalChatAgents = UsersInGroupEntity.GetTotalChatAgentsByDepartment();
            ActiveTicketAgents = UsersInGroupEntity.GetActiveTicketAgentsByDepartment();
            ActiveChatAgents = UsersInGroupEntity.GetActiveChatAgentsByDepartment();
            // The leading space keeps "static" apart from any class already set on the grid.
            HyperGrid1.CssClass += " static";

            base.OnInit(e);
        }


                /// <summary>
        /// SetupGrid - Sets up the fields in HyperGrid1
        /// </summary>
        public void SetupGrid()
        {
            // Clearing first stops the columns from being added again on each rebuild.
            HyperGrid1.Columns.Clear();
            HyperGrid1.Columns.Add(new HGDataColumn("DepartmentName", GlobalStrings.DepartmentName));
            HyperGrid1.Columns.Add(new HGNumberColumn("ActiveTickets", GlobalStrings.ActiveTickets));
            HyperGrid1.Columns.Add(new HGNumberColumn("ActiveChats", GlobalStrings.ActiveChats));
            HyperGrid1.Columns.Add(new HGNumberColumn("ActiveCalls", GlobalStrings.ActiveCalls));
            HyperGrid1.Columns.Add(new HGNumberColumn("TicketAgents", GlobalStrings.TicketAgents));
            HyperGrid1.Columns.Add(new HGNumberColumn("ChatAgents", GlobalStrings.ChatAgents));
            HyperGrid1.Columns.Add(new HGNumberColumn("CallAgents", GlobalStrings.CallAgents));
        }

       

        /// <summary>
        /// GenerateGrid - Generates HyperGrid1 datasource
        /// </summary>
        public void GenerateGrid()
        {
            SetupGrid();

            List<gridData> results = new List<gridData>();
            List<DepartmentEntity> deps = DepartmentEntity.Cache.GetAll();

            foreach (var d in deps)
            {
                // Internal and deleted departments get no row and so never appear in the grid.
                if(!d.IsInternal && !d.IsDeleted)
                {
                    var data = new GroupData(d.DepartmentID);
                    var gridData = new gridData(data, d);
                    results.Add(gridData);
                }
            }

            // Rows are sorted by DisplayName. OrderBy is stable, so departments with the same name
            // keep their cache order.
            HyperGrid1.QuickBind(results.OrderBy(p=>p.DepartmentName).ToList());
        }

        /// <summary>
        /// HyperGrid1_RegenerateGrid - Sets up HyperGrid1
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="args">Event arguments</param>
        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        /// <summary>
        /// HyperGrid2_RegenerateGrid - Regenerates the grid
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="args">Event arguments</param>
        protected void HyperGrid2_RegenerateGrid(object sender, EventArgs args)
        {
            // Rebuilds HyperGrid1, the same grid as the other regenerate handler.
            GenerateGrid();
        }

        [EvbeDex.Common.DoNotObfuscateType]
        class gridData
        {
            public gridData(GroupData grpData, DepartmentEntity department)
            {
                this.department = department;
                GrpData = grpData;
            }
            public DepartmentEntity department;
            public string DepartmentName
            {
                get
                {
                    return department.DisplayName;
                }
            }
            public GroupData GrpData;
            public int ActiveTickets
            {
                get
                {
                    return GrpData.actvTkts;
                }
            }
            public int ActiveChats
            {
                get
                {
                    return GrpData.actvChts;
                }
            }
            public int ActiveCalls
            {
                get
                {
                    return GrpData.actvClls;
                }
            }
            public string TicketAgents
            {
                get
                {
                    // Shows active out of total ticket agents, for example "3 / 5".
                    return GrpData.tktAgents + " / " + GrpData.maxTktAgents;
                }
            }
            public string ChatAgents
            {
                get
                {
                    return GrpData.chtAgents + " / " + GrpData.maxChtAgents;
                }
            }
            public string CallAgents
            {
                get { return GrpData.cllAgents + " / " + GrpData.maxCllAgents; }
            }
        }

        /// <summary>
        /// RefreshIcon_Click - Event that refreshes the data for the grid
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Event arguments</param>
        protected void RefreshIcon_Click(object sender, EventArgs e)
        {
            GenerateGrid();
        }
        [EvbeDex.Common.DoNotObfuscateType]
        class GroupData
        {
            public GroupData(int deptID)
            {
                // GetAll is called once here, but the Where filter runs again each time phones is
                // enumerated below: in the loop, in Count and in the second Where.
                var phones = VoipAccountEntity.GetAll().Where(p => p.DepartmentID == deptID);
                actvTkts = ActiveTickets.GetValueOrDefault(deptID);
                actvChts = ActiveChats.GetValueOrDefault(deptID);
                foreach (var phone in phones)
                {
                    // Counts phones, not users, so a qualifying user with two phones in the
                    // department adds 2. A phone counts only if its user shows the extension
                    // phone, is delayed per ChatDelayCoordinator and has an active heartbeat.
                    if (UserSettingEntity.GetBoolSetting(phone.UserID, UserSettingEntity.Keys.UI_ShowExtensionPhone) && BridaNix.HelperClasses.Chat.ChatDelayCoordinator.IsUserDelayed(phone.UserID) && BridaNix.HelperClasses.AsyncNotifications.VoipHeartbeatManager.IsUserActive(phone.UserID))
                    {
                        actvClls++;
                    }
                }
                maxTktAgents = TotalTicketAgents.GetValueOrDefault(deptID);
                maxChtAgents = TotalChatAgents.GetValueOrDefault(deptID);
                tktAgents = ActiveTicketAgents.GetValueOrDefault(deptID);
                chtAgents = ActiveChatAgents.GetValueOrDefault(deptID);
                // The total counts every department phone, while the active figure counts only
                // available phones whose user has an active heartbeat. For example, 4 phones with
                // 3 available and 2 of those users active give "2 / 4".
                maxCllAgents = phones.Count();
                foreach (var ph in phones.Where(p => p.IsAvailable))
                {
                    if (BridaNix.HelperClasses.AsyncNotifications.VoipHeartbeatManager.IsUserActive(ph.UserID))
                        cllAgents++; //how many target 'active' people are in this group
                }
            }
            public int actvChts;
            public int actvClls;
            public int actvTkts;
            public int chtAgents;
            public int cllAgents;
            public int maxChtAgents;
            public int maxCllAgents;
            public int maxTktAgents;
            public int tktAgents;
        }

        /// <summary>
        /// Static properties shared by every instance of this page and overwritten by each
        /// request's OnInit.
        /// </summary>
        public static Dictionary<int, int> ActiveChats { get; set; }
        public static Dictionary<int, int> ActiveTickets { get; set; }
        public static Dictionary<int, int> TotalTicketAgents { get; set; }
        public static Dictionary<int, int> TotalChatAgents { get; set; }
        public static Dictionary<int, int> ActiveTicketAgents { get; set; }
        public static Dictionary<int, int> ActiveChatAgents { get; set; }
    }
}
