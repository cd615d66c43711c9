using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.MasterPages.V5;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.SpecialQueries;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Services;

namespace BridaNix.MRS.Chat
{
    /// <summary>
    /// The agents' chat list, opened from the chat nodes of the side panels' trees (ChatNodeContext:
    /// agent, group, department, active or ended, deleted, the queue) and from the advanced search
    /// (frmChatSearch, mode=1). The choice is kept in ChatGridViewSettings, so lastview=1 (the chat
    /// page's Close, frmConfirmation) shows the same list again. A chat is previewed in the pane
    /// (frmChatPreview) and opened from its number (frmAgentChat); checked chats are transferred
    /// together (frmTransferChat, bulk).
    /// </summary>
    public class frmChats : CustomPage
    {
        protected ButtonBarIcon btnTransfer;
        protected ButtonBarIcon btnRefresh;
        protected SuperHyperGrid HyperGrid1;
        protected SessionKeyField SessionKey;
        protected Label MessageCounterLabel;

        /// <summary>A row of the list.</summary>
        public class ChatRow
        {
            public string ChatNumber { get; set; }
            public string Customer { get; set; }
            public string Agent { get; set; }
            public string Group { get; set; }
            public DateTime DateStartedUTC { get; set; }
            public string Status { get; set; }
        }

        protected override void OnInit(EventArgs e)
        {
            btnTransfer.Click += btnTransfer_Click;
            btnRefresh.Click += btnRefresh_Click;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            ((InnerSplit)Master).RegisterSuperHyperGridService();
            ChatGridViewSettings view = ChatGridViewSettings.SessionInstance;
            if (!IsPostBack && Request.QueryString["lastview"] != "1")
            {
                view.Reset();
                view.ViewMode = Request.QueryString["mode"] == "1" ? ChatGridViewMode.AdvancedSearch : ChatGridViewMode.Normal;
                view.InputUserID = QueryInt("UserID");
                view.InputDepartmentID = QueryInt("DeptID");
                view.InputGroupID = QueryInt("GroupID");
                string active = Request.QueryString["IsActive"];
                view.InputStatusActive = active == "1" ? true : active == "0" ? (bool?)false : null;
                view.InputDeleted = Request.QueryString["IsDeleted"] == "True" ? (bool?)true : null;
            }

            if (view.InputDeleted == true)
                Title = Strings.Chat.frmChats.Title_DeletedChats;
            else if (view.InputUserID == UserEntity.User_Queue)
                Title = Strings.Chat.frmChats.TITLE_Queue;
            else
                Title = Strings.Chat.frmChats.Title;

            if (!IsPostBack)
                GenerateGrid(HyperGrid1, SessionKey.Value, HyperGrid1.VisibleRow - 50, HyperGrid1.VisibleRow + 75);
        }

        private int? QueryInt(string name)
        {
            int value;
            return int.TryParse(Request.QueryString[name], out value) ? (int?)value : null;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            GenerateGrid(HyperGrid1, SessionKey.Value, HyperGrid1.VisibleRow - 50, HyperGrid1.VisibleRow + 75);
        }

        /// <summary>The checked chats go to frmTransferChat, which reads them from the session.</summary>
        private void btnTransfer_Click(object sender, EventArgs e)
        {
            Session["--BulkChats--"] = HyperGrid1.CheckedRows.ToArray();
            GenerateGrid(HyperGrid1, SessionKey.Value, HyperGrid1.VisibleRow - 50, HyperGrid1.VisibleRow + 75);
            if (HyperGrid1.CheckedRows.Count == 0)
            {
                ResultFailure = GlobalStrings.NoItemSelected;
                return;
            }
            bool active = HyperGrid1.CheckedRows.Any(ChatManagerIsActive);
            ScriptManager.RegisterStartupScript(this, GetType(), "Transfer", string.Format("ShowGenericRadWindow('{0}UserControls/Popups/frmTransferChat.aspx?bulk=true&active={1}', 300, 420, null);", WebPath.VirtualAppPath, active), true);
        }

        private static bool ChatManagerIsActive(string chatNumber)
        {
            return BridaNix.HelperClasses.Chat.ChatManager.IsActiveSession(chatNumber);
        }

        /// <summary>The grid with its rows from startRow to endRow (the page loads those about the visible row).</summary>
        public static SuperHyperGrid GenerateGrid(SuperHyperGrid grid, string sessionKey, int startRow, int endRow)
        {
            SetupGrid(grid);
            int totalRows;
            int start = Math.Max(startRow, 0);
            grid.DataSource = GetGridDataSource(out totalRows, sessionKey, start, endRow);
            grid.SessionKey = sessionKey;
            grid.WebService = typeof(svcLocalGrid) + ".GetData";
            grid.WebServiceKey = "frmChats";
            grid.StartRow = start;
            grid.TotalRows = totalRows;
            grid.dirtyKey = "refresh";
            grid.DataBind();
            grid.CounterLabelID = "ctl00_CntPH_MessageCounterLabel";
            return grid;
        }

        public static void SetupGrid(SuperHyperGrid grid)
        {
            grid.Columns.Clear();
            var preview = new HGUrlColumn("ChatNumber", WebPath.VirtualAppPath + "Chat/frmChatPreview.aspx?chatNumber={0}");
            grid.Columns.Add(preview);
            grid.PreviewUrlColumn = preview;
            grid.PreviewPaneCallback = "NavPreviewPane";
            grid.Columns.Add(new HGCheckBoxColumn("ChatNumber"));
            grid.Columns.Add(new HGLinkColumn("ChatNumber", GlobalStrings.ChatNumber, "ChatNumber", "javascript:PopupNewChat('{0}');"));
            grid.Columns.Add(new HGDataColumn("Customer", GlobalStrings.DisplayName) { HtmlEncode = true });
            grid.Columns.Add(new HGDataColumn("Agent", GlobalStrings.Agent) { HtmlEncode = true, DashOnEmpty = true });
            grid.Columns.Add(new HGDataColumn("Group", GlobalStrings.Group) { HtmlEncode = true });
            grid.Columns.Add(new HGDateTimeColumn("DateStartedUTC", GlobalStrings.Started) { DataFormatString = "{0:d} {0:t}", TimeZone = UserHelper.ManagementUser.TimeZone });
            grid.Columns.Add(new HGDataColumn("Status", GlobalStrings.Status));
        }

        /// <summary>The rows from startRow to endRow of the chats the session's view asks for.</summary>
        public static List<ChatRow> GetGridDataSource(out int totalRows, string sessionKey, int startRow, int endRow)
        {
            ChatGridViewSettings view = ChatGridViewSettings.SessionInstance;
            ChatSearchParameters search;
            if (view.ViewMode == ChatGridViewMode.AdvancedSearch)
                search = ChatSearchParameters.LocalInstance;
            else
            {
                search = new ChatSearchParameters
                {
                    DepartmentID = view.InputDepartmentID,
                    GroupID = view.InputGroupID,
                    UserID = view.InputUserID,
                    IsActive = view.InputStatusActive,
                    IsDeleted = view.InputDeleted ?? false,
                    DateStartUTC = null,
                    DateEndUTC = null
                };
                // The queue: the chats no agent holds.
                if (view.InputUserID == UserEntity.User_Queue)
                {
                    search.UserID = null;
                    search.InsertNullUserID = true;
                }
            }

            List<ChatEntity> chats = ChatLists.AdvancedSearch(search, 0, endRow, out totalRows, UserHelper.ManagementUser.UserID);
            return chats.Skip(startRow).Select(c =>
            {
                UserEntity agent = UserCache.GetByUserID(c.UserID);
                GroupEntity group = GroupCache.Get(c.GroupID);
                return new ChatRow
                {
                    ChatNumber = c.ChatNumber,
                    Customer = c.CustomerDisplayName.Length > 0 ? c.CustomerDisplayName : c.CustomerIP,
                    Agent = agent == null || agent.UserID == UserEntity.User_Queue ? "" : agent.DisplayName,
                    Group = group == null ? "" : TranslationHelper.GetTranslation(group.GroupName),
                    DateStartedUTC = c.DateStartedUTC,
                    Status = c.DateEndedUTC == DateTime.MinValue ? GlobalStrings.Active : GlobalStrings.Inactive
                };
            }).ToList();
        }
    }
}
