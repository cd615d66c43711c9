/*
 * Builds an agent dashboard with two grids. One holds the queue user and every agent who is active
 * in at least one ticket, chat or call group. The other holds the agents who are active in none.
 * OnInit runs on every request and loads per-user open-ticket and active-chat counts into static
 * dictionaries that the GroupData constructor reads, so that load must come before any grid is
 * generated. Page_Load wires the context menus and calls GenerateGrid, which redefines both grids'
 * columns, builds one gridData row per user from a GroupData snapshot and splits the rows by their
 * group counts. The refresh button and both regenerate events call GenerateGrid again.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Connector.DTO;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using EvbeDex.Web.WebControls;
using MivoVio;
using System.Linq;
using BridaNix.BusinessLogic;
using BridaNix.MRS.Common.Controls;
using BridaNix.HelperClasses.Chat;
using BridaNix.MRS.Common.Modals;
using BridaNix.MRS.Settings.CallCenter;
using BridaNix.HelperClasses.AsyncNotifications;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings
{
    public partial class frmActiveAgentLists : CustomPage
    {
        /// <summary>
        /// Page_Load - Sets up the title, the context menus and the grids
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Event arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if the page's master is not that inner master
            // type.
            Title = GlobalStrings.UserDashboard;
            ((EvbeDex.MasterPages.V5.Inner)this.Page.Master).HideTitleBar = true;

            // Each grid gets its own context menu holding its own edit item, so the two grids'
            // commands stay separate.
            contextMenu1.CreateContext(HyperGrid1,new object[] { btnEdit});
            contextMenu2.CreateContext(HyperGrid2,new object[] { btnEdit2});
            // Runs on first load and on every postback, so both grids always show freshly queried
            // data.
            GenerateGrid();
        }

        /// <summary>
        /// OnInit - Override of Page OnInit
        /// </summary>
        /// <param name="e">e</param>
        protected override void OnInit(EventArgs e)
        {
            // These must be loaded before GenerateGrid runs, because GroupData reads them by user
            // ID. The properties are static, so every instance of this page shares the values last
            // loaded.
            openTickets = TicketEntity.GetOpenTicketsByAgents();
            openChats = ChatEntity.GetActiveChatCountsByAgent();
            // Only on the first request, so a postback does not force the selection back to the
            // first tab.
            if (!IsPostBack)
            {
                tabStripMain.SelectedIndex = 0;

                for (int i = 0; i < tabStripMain.Tabs.Count; i++)
                {
                    // Each tab's client command passes that tab's own rendered ClientID to
                    // TabSelected.
                    tabStripMain.Tabs[i].ClientSideCommand = "TabSelected(\"" + tabStripMain.Tabs[i].ClientID + "\");";
                }
            }

            base.OnInit(e);
        }

        /// <summary>
        /// SetupGrid - Sets up the fields in HyperGrid1
        /// </summary>
        public void SetupGrid()
        {
            // GenerateGrid runs on every request and every refresh, so the columns are cleared
            // first to keep them from being added again.
            HyperGrid1.Columns.Clear();
            // The {0} in the URL is filled from UserID. Making this column the double-click target
            // opens the agent status popup in admin mode when a row is double-clicked.
            HyperGrid1.Columns.Add(new HGUrlColumn("UserID", "javascript:ShowAgentStatusPopup('" + EvbeDex.Web.WebPath.VirtualAppPath + "Common/Modals/frmAgentStatus.aspx?userid={0}&mode=admin');"));
            HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid1.Columns[0];
            HyperGrid1.Columns.Add(new HGCheckBoxColumn("UserID"));
            HyperGrid1.Columns.Add(new HGDataColumn("User", GlobalStrings.User));
            HyperGrid1.Columns.Add(new HGDataColumn("Status", GlobalStrings.Status));
            HyperGrid1.Columns.Add(new HGNumberColumn("TicketGroups", GlobalStrings.TicketGroups));
            HyperGrid1.Columns.Add(new HGNumberColumn("ChatGroups", GlobalStrings.ChatGroups));
            HyperGrid1.Columns.Add(new HGNumberColumn("CallGroups", GlobalStrings.CallGroups));
            HyperGrid1.Columns.Add(new HGNumberColumn("ActiveTickets", GlobalStrings.ActiveTickets));
            HyperGrid1.Columns.Add(new HGNumberColumn("ActiveChats", GlobalStrings.ActiveChats));
            HyperGrid1.Columns.Add(new HGBooleanColumn("ActiveCallLog", GlobalStrings.ActiveCalls));
        }

        /// <summary>
        /// SetupGrid2 - Sets up the fields in HyperGrid2
        /// </summary>
        public void SetupGrid2()
        {
            // Inactive rows have no active group of any kind, so this grid shows only the
            // ticket-group and active-ticket columns.
            HyperGrid2.Columns.Clear();
            HyperGrid2.Columns.Add(new HGUrlColumn("UserID", "javascript:ShowAgentStatusPopup('" + EvbeDex.Web.WebPath.VirtualAppPath + "Common/Modals/frmAgentStatus.aspx?userid={0}&mode=admin');"));
            HyperGrid2.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid2.Columns[0];
            HyperGrid2.Columns.Add(new HGCheckBoxColumn("UserID"));
            HyperGrid2.Columns.Add(new HGDataColumn("User", GlobalStrings.User));
            HyperGrid2.Columns.Add(new HGNumberColumn("TicketGroups", GlobalStrings.TicketGroups));
            HyperGrid2.Columns.Add(new HGNumberColumn("ActiveTickets", GlobalStrings.ActiveTickets));
        }

        /// <summary>
        /// GenerateGrid - Generates the HyperGrid1 and HyperGrid2 datasources
        /// </summary>
        public void GenerateGrid()
        {
            SetupGrid();
            SetupGrid2();

            List<gridData> results = new List<gridData>();
            List<gridData> inactiveResults = new List<gridData>();
            // The queue user is always the first row. Its GroupData sets every group count to 1,
            // so the inactive filter below never moves it.
            var queue = UserEntity.Get(UserEntity.User_Queue);
            var qData = new GroupData(UserEntity.User_Queue);
            var qGridData = new gridData(qData, queue);
            results.Add(qGridData);

            // Each agent's GroupData queries group memberships, user settings, VoIP accounts and
            // heartbeat state separately.
            var agents = UserEntity.GetAllAgents();

            foreach (var a in agents)
            {
                var data = new GroupData(a.UserID);
                var gridData = new gridData(data, a);
                results.Add(gridData);
            }

            // A row counts as inactive only when its call, chat and ticket group counts are all
            // below 1. For example, an agent active for 0 ticket groups, 1 chat group and 0 phones
            // stays in the active list.
            foreach (var r in results)
            {
                if(r.GrpData.cllGroups < 1 && r.GrpData.chtGrps < 1 && r.GrpData.tktGrps < 1)
                {
                    inactiveResults.Add(r);
                }
            }
            // Removal happens in a second loop because removing from results while enumerating it
            // would throw InvalidOperationException. Remove matches on reference, since gridData
            // defines no Equals.
            foreach (var i in inactiveResults)
            {
                results.Remove(i);
            }

            // Tab counts are set after the split. For example, the queue plus 10 agents with 3
            // inactive gives Active 8 and Inactive 3.
            tabActive.Text = GlobalStrings.Active;
            tabActive.Count = results.Count;
            tabInactive.Text = GlobalStrings.Inactive;
            tabInactive.Count = inactiveResults.Count;
            HyperGrid1.QuickBind(results);

            HyperGrid2.QuickBind(inactiveResults);
        }

        /// <summary>
        /// HyperGrid1_RegenerateGrid - Sets up HyperGrid1
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="args">Event arguments</param>
        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            // Either regenerate event rebuilds and rebinds both grids.
            GenerateGrid();
        }

        /// <summary>
        /// HyperGrid2_RegenerateGrid - Sets up HyperGrid2
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="args">Event arguments</param>
        protected void HyperGrid2_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        [EvbeDex.Common.DoNotObfuscateType]
        class gridData
        {
            /// <summary>
            /// Status holds an HTML span. It is "Available" with class 'active' when the row is the
            /// queue or the user's UI_QueueOnline setting is false, and "Unavailable" with class
            /// 'closed' otherwise.
            /// </summary>
            public gridData(GroupData grpData, UserEntity agent)
            {
                Agent = agent;
                GrpData = grpData;
                if (agent.IsQueue || !UserSettingEntity.GetBoolSetting(agent.UserID, UserSettingEntity.Keys.UI_QueueOnline))
                {
                    Status = "<span class='active'>" + GlobalStrings.Available + "</span>";
                    return;
                }
                Status = "<span class='closed'>" + GlobalStrings.Unavailable + "</span>";
            }
            public UserEntity Agent;
            public GroupData GrpData;
            public int UserID
            {
                get
                {
                    return Agent.UserID;
                }
            }
            public string User
            {
                get
                {
                    // The queue row shows the localized queue text instead of a person's name.
                    if (!Agent.IsQueue)
                        return Agent.FullName;
                    else
                        return GlobalStrings.Queue;
                }
            }
            public string Status { get; set; }
            public string TicketGroups
            {
                get
                {
                    // Shows active ticket groups out of all memberships, for example "2 / 3". The
                    // queue row shows the not-applicable text.
                    if (!Agent.IsQueue)
                    {
                        return GrpData.tktGrps + " / " + GrpData.maxTktGrps;
                    }
                    else
                    {
                        return GlobalStrings.NA;
                    }
                }
            }
            public string ChatGroups
            {
                get
                {
                    if (!Agent.IsQueue)
                    {
                        return GrpData.chtGrps + " / " + GrpData.maxChtGrps;
                    }
                    else
                    {
                        return GlobalStrings.NA;
                    }
                }
            }
            public string CallGroups
            {
                get
                {
                    if (!Agent.IsQueue)
                    {
                        return GrpData.cllGroups + " / " + GrpData.maxCllGrps;
                    }
                    else
                    {
                        return GlobalStrings.NA;
                    }
                }
            }
            public string ActiveTickets
            {
                get
                {
                    // Decides by the ticket limit rather than the queue flag. The queue's limit is
                    // 0, so it shows a plain count, as does any agent whose memberships sum to no
                    // limit. Four open tickets with limits 5 and 3 show "4 / 8".
                    if (GrpData.maxActvTkts > 0)
                    {
                        return GrpData.actvTkts + " / " + GrpData.maxActvTkts;
                    }
                    else
                    {
                        return GrpData.actvTkts.ToString();
                    }

                }

            }
            public string ActiveChats
            {
                get
                {
                    // Non-queue rows always use the "active / max" form, even when the max-chat
                    // setting is 0, for example "2 / 0".
                    if (!Agent.IsQueue)
                    {
                        return GrpData.actvChts + " / " + GrpData.maxActvChts;
                    }
                    else
                    {
                        return GrpData.actvChts.ToString();
                    }
                }
            }
            public bool ActiveCallLog
            {
                get
                {
                    // True only for a non-queue user whom ChatDelayCoordinator reports as delayed.
                    return !Agent.IsQueue && ChatDelayCoordinator.IsUserDelayed(Agent.UserID);
                }
            }

        }

        /// <summary>
        /// RefreshIcon_Click - Event that refreshes the data for the grid
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Event arguments</param>
        protected void RefreshIcon_Click(object sender, EventArgs e)
        {
            // Rebuilds both grids. The counts come from the dictionaries that OnInit loaded for
            // this request.
            GenerateGrid();
        }
        [EvbeDex.Common.DoNotObfuscateType]
        class GroupData
        {
            /// <summary>
            /// For a normal agent, tktGrps and chtGrps count memberships active for tickets and
            /// chats, maxTktGrps counts all memberships, maxChtGrps counts those with a nonzero
            /// ChatWeight, and maxActvTkts sums MaxNewTickets. For example, memberships (tickets
            /// on, chats off, weight 2, max 5), (off, on, 0, 3) and (on, on, 1, 0) give 2, 2, 3, 2
            /// and 8.
            /// </summary>
            public GroupData(int userID)
            {
                // The queue's fixed counts of 1 keep it in the active grid. Its limits of 0 make
                // ActiveTickets show a plain count.
                if (userID == UserEntity.User_Queue)
                {
                    tktGrps = 1;
                    chtGrps = 1;
                    cllGroups = 1;
                    maxTktGrps = 1;
                    maxChtGrps = 1;
                    maxCllGrps = 1;
                    maxActvChts = 0;
                    maxActvTkts = 0;
                    actvTkts = openTickets.GetValueOrDefault(userID);
                    actvChts = openChats.GetValueOrDefault(userID);
                    return;
                }
                var usersInGroup = UsersInGroupEntity.Cache.GetByUserID(userID);
                foreach (var uig in usersInGroup)
                {
                    tktGrps += uig.IsActiveForTickets ? 1 : 0;
                    chtGrps += uig.IsActiveForChats ? 1 : 0;
                    maxTktGrps++;
                    maxChtGrps += uig.ChatWeight != 0 ? 1 : 0;
                    maxActvTkts += uig.MaxNewTickets;
                }
                actvTkts = openTickets.GetValueOrDefault(userID);
                actvChts = openChats.GetValueOrDefault(userID);
                // The chat limit comes from a per-user setting, not from the group memberships.
                maxActvChts = UserSettingEntity.GetIntSetting(userID, UserSettingEntity.Keys.UI_MaxActiveChats);               
                var phones = VoipAccountEntity.GetByUserID(userID);
                // Counts available phones, not groups, and only while the heartbeat reports the
                // user active; otherwise it is 0. Phones in groups 7, 7 and 9, with both group-7
                // phones available, give cllGroups 2 and maxCllGrps 2.
                cllGroups = VoipHeartbeatManager.IsUserActive(userID) ? phones.Where(p=>p.IsAvailable).Count() : 0;
                maxCllGrps = phones.DistinctBy(p=>p.GroupID).Count();
            }
            public int actvChts;
            public int maxActvChts;
            public int actvTkts;
            public int maxActvTkts;
            public int tktGrps;
            public int maxTktGrps;
            public int chtGrps;
            public int maxChtGrps;
            public int cllGroups;
            public int maxCllGrps;
        }

        /// <summary>
        /// Static properties shared by all page instances. OnInit overwrites them on each request.
        /// </summary>
        public static Dictionary<int, int> openTickets { get; set; }
        public static Dictionary<int, int> openChats { get; set; }
    }
}
