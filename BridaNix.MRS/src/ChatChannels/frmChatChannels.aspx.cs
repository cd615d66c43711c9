/*
 * Management page that lists agent chat channels, either chat rooms or instant messages, in a grid
 * chosen by the mode query string. OnInit wires the menu, search, timer and grid events and passes
 * RenderMode to the grid. It then redirects to the application root when enterprise features or
 * the chat feature for that mode are off. Page_Load sets the title and the per-mode button
 * visibility, builds the context menu, and fills the grid on the first request. Each later action
 * (search, clear, refresh, timer tick, new, view, delete, grid regenerate) ends in
 * GenerateChatGrid, which rebuilds the grid and shows its row count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.HelperClasses.Chat;
using BridaNix.MRS.Common.Controls;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using EvbeDex.IO;
using Devart.Data.MySql;
using EvbeDex.Web;
using EvbeDex.Web.WebControls;
using EvbeDex.Common;
using EvbeDex.Common.XSS;

namespace BridaNix.MRS.ChatChannels
{
    public partial class frmChatChannels : BridaNix.MRS.HelperClasses.CustomPage
    {
        private int? _UserID = null;

        /// <summary>
        /// Only a positive userID query value is cached. Zero, negative or non-numeric input
        /// returns null and is parsed again on the next access.
        /// </summary>
        public int? UserID
        {
            get
            {
                if (_UserID.HasValue) return _UserID;
                string userID = Request.QueryString["userID"] ?? string.Empty;

                int _userId = 0;
                int.TryParse(userID, out _userId);
                if (_userId > 0)
                    _UserID = _userId;
                return _UserID;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            btnDelete.Click += new EventHandler(btnDelete_Click);
            btnNew.Click += new EventHandler(btnNew_Click);
            btnRefresh.Click += new EventHandler(btnRefresh_Click);
            SearchBox.DoSearch += new EventHandler<SearchBarDoSearchEventArgs>(SearchBox_DoSearch);
            SearchBox.ClearSearch += new EventHandler(SearchBox_ClearSearch);
            // Each timer tick rebuilds the grid, so the list refreshes without user action.
            tmrAutoGridUpdater.Tick += new EventHandler<EventArgs>(tmrAutoGridUpdater_Tick);
            ChatGrid.HG.RegenerateGrid += new EvbeDex.HyperControls.HyperGrid.RegenerateGridEventHandler(HG_RegenerateGrid);
            menuBarChatChannels.Clicked += new EvbeDex.Web.WebControls.MenuClickedEventHandler(menuBarChatChannels_Clicked);

            // Must come before the IsEnabled check below, because IsEnabled reads the mode from
            // the grid.
            ChatGrid.RenderMode = this.RenderMode;

            if (!CustomPage.HasEnterpriseFunctionality || !IsEnabled())
            {
                Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
            }

            base.OnInit(e);
            PositionSearchBox();
        }

        private void menuBarChatChannels_Clicked(object sender, MenuClickedEventArgs args)
        {
            // Sends unauthenticated users to the login page before any menu action runs.
            if (!UserHelper.ManagementUser.IsAuthenticated) Response.Redirect(WebPath.VirtualAppPath + "Login.aspx");

            // Only the refresh item is handled. Other values do nothing, and the null EventArgs
            // passed on is never read by btnRefresh_Click.
            switch (args.ClickedItem.Value.ToLowerInvariant())
            {
                case "refresh":
                    this.btnRefresh_Click(this, null);
                    break;
            }
        }

        /// <summary>
        /// Hides the standard search row and adds the search bar to the parent of
        /// altSearchBarParent. Exceptions are caught so initialization continues.
        /// </summary>
        private void PositionSearchBox()
        {
            try
            {
                ShowSearchRow = false;
                Control p = SearchBox.Parent;
                p.Controls.Remove(p);
                altSearchBarParent.Parent.Controls.Add(SearchBox);
            }
            catch { }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            ChatGrid.UserID = UserID;
            // Manager and the three persistent modes are titled as chat rooms. All other modes are
            // instant messages, and the title becomes the agent's display name when userID
            // resolves to a cached user.
            if (ChatGrid.RenderMode == ChatChannelHelper.Mode.Manager || ChatGrid.RenderMode == ChatChannelHelper.Mode.ActivePersistent || ChatGrid.RenderMode == ChatChannelHelper.Mode.DeletedPersistent || ChatGrid.RenderMode == ChatChannelHelper.Mode.InactivePersistent)
            {
                this.Title = GlobalStrings.ChatRooms;
            }
            else
            {
                this.Title = GlobalStrings.InstantMessages;
                UserEntity u;
                if (UserID != null)
                {
                    u = UserEntity.Cache.Get(UserID.Value);
                    if(u != null) this.Title = u.DisplayName;
                }

                this.ExtraHelpID = "chatchannels/frmchatchannels_instantmessanger";
            }

            // The mode picks the button setup and a title suffix. For example, "Chat Rooms" in
            // InactivePersistent becomes "Chat Rooms - Inactive". Manager, ByAgent and AdHocActive
            // fall to the last branch and get the active-IM setup and the "Active" suffix.
            if (ChatGrid.RenderMode == ChatChannelHelper.Mode.DeletedIMS || ChatGrid.RenderMode == ChatChannelHelper.Mode.DeletedPersistent)
            {
                SetupDeletedPage();
                this.Title = XSSHelper.SanitizeForHtml(string.Format("{0} - {1}", this.Title, GlobalStrings.DeletedItems));
            }
            else if (ChatGrid.RenderMode == ChatChannelHelper.Mode.AdHocInactive)
            {
                SetupInactiveIMPage();
                this.Title = XSSHelper.SanitizeForHtml(string.Format("{0} - {1}", this.Title, GlobalStrings.Inactive));
            }
            else if (ChatGrid.RenderMode == ChatChannelHelper.Mode.ActivePersistent)
            {
                SetupActivePersistentPage();
                this.Title = XSSHelper.SanitizeForHtml(string.Format("{0} - {1}", this.Title, GlobalStrings.Active));
            }
            else if (ChatGrid.RenderMode == ChatChannelHelper.Mode.InactivePersistent)
            {
                SetupInactivePersistentPage();
                this.Title = XSSHelper.SanitizeForHtml(string.Format("{0} - {1}", this.Title, GlobalStrings.Inactive));
            }
            else
            {
                SetupActiveIMPage();
                this.Title = XSSHelper.SanitizeForHtml(string.Format("{0} - {1}", this.Title, GlobalStrings.Active));
            }
            // Built on every request, after the setup method has set the visibility of btnNew and
            // btnDelete.
            contextMenu.CreateContext(ChatGrid.HG, this.menuBarChatChannels);

            // Postbacks do not fill the grid here; the event handlers regenerate it.
            if (!IsPostBack)
            {
                GenerateChatGrid();
            }
        }

        private bool IsEnabled()
        {
            // Persistent modes need chat rooms enabled. AdHoc, DeletedIMS and ByAgent need the
            // instant messenger enabled. Manager is in neither list, so it passes whatever both
            // settings are.
            if((ChatGrid.RenderMode == ChatChannelHelper.Mode.ActivePersistent || ChatGrid.RenderMode == ChatChannelHelper.Mode.InactivePersistent || ChatGrid.RenderMode == ChatChannelHelper.Mode.DeletedPersistent)
                && !GlobalVariables.EnableAgentChatRooms.Value)
            {
                return false;
            }
            if ((ChatGrid.RenderMode == ChatChannelHelper.Mode.AdHocActive || ChatGrid.RenderMode == ChatChannelHelper.Mode.AdHocInactive || ChatGrid.RenderMode == ChatChannelHelper.Mode.DeletedIMS || ChatGrid.RenderMode == ChatChannelHelper.Mode.ByAgent)
                && !GlobalVariables.EnableAgentInstantMessenger.Value)
            {
                return false;
            }
            return true;
        }

        private void GenerateChatGrid()
        {
            EvbeDex.Web.WebControls.MenuItem delete = null;
            int count = 0;
            // The delete item goes to the grid only when the current mode shows it.
            if (this.btnDelete.Visible) delete = this.btnDelete;
            if (delete != null)
                count = ChatGrid.GenerateGrid(delete);
            else count = ChatGrid.GenerateGrid();
            (this.Master as EvbeDex.MasterPages.V5.InnerSplit).SetSecondaryTitle(string.Format(GlobalStrings.GridCounter, count));
        }

        protected void SearchBox_DoSearch(object sender, SearchBarDoSearchEventArgs e)
        {
            ChatGrid.SearchCriteria = e.Query;
            // Room modes search by name. All others, including Manager, search by who started the
            // channel.
            if (ChatGrid.RenderMode == ChatChannelHelper.Mode.ActivePersistent || ChatGrid.RenderMode == ChatChannelHelper.Mode.DeletedPersistent || ChatGrid.RenderMode == ChatChannelHelper.Mode.InactivePersistent)
                ChatGrid.SearchType = "Name";
            else
                ChatGrid.SearchType = "StartedBy";
            GenerateChatGrid();
        }

        protected void SearchBox_ClearSearch(object sender, EventArgs e)
        {
            // Only the criteria are cleared; SearchType keeps its last value.
            ChatGrid.SearchCriteria = string.Empty;
            GenerateChatGrid();
        }

        private void SetupActivePersistentPage()
        {
            // Only system administrators get edit popups and the delete and new buttons on chat
            // room lists.
            bool isSysAdmin = UserHelper.ManagementUser.IsSysAdmin;
            this.ChatGrid.IsEditPopup = isSysAdmin;
            this.btnDelete.Visible = isSysAdmin;
            this.btnNew.Visible = isSysAdmin;
        }

        private void SetupInactivePersistentPage()
        {
            bool isSysAdmin = UserHelper.ManagementUser.IsSysAdmin;
            this.ChatGrid.IsEditPopup = isSysAdmin;
            this.btnDelete.Visible = isSysAdmin;
            this.btnNew.Visible = isSysAdmin;
        }

        private void SetupActiveIMPage()
        {
            // Active IM lists allow creating but not deleting. Inactive lists allow both, and
            // deleted lists allow neither.
            this.btnDelete.Visible = false;
            this.btnNew.Visible = true;
        }

        private void SetupInactiveIMPage()
        {
            this.btnDelete.Visible = true;
            this.btnNew.Visible = true;
        }

        private void SetupDeletedPage()
        {
            this.btnDelete.Visible = false;
            this.btnNew.Visible = false;
        }

        protected void btnNew_Click(object sender, EventArgs e)
        {
            string script = string.Empty; 
            // ByAgent with a user id opens an invite for that agent. Room modes open the channel
            // settings page at 800×600. Every other mode opens a generic invite.
            if (UserID != null && this.RenderMode == ChatChannelHelper.Mode.ByAgent)
            {
                script = ChatChannelScriptHelper.GetInvitePopupScript(ChatChannelInviteEntity.InvitationTypes.AgentSingleRequest, null, null, UserID.Value.ToString());
            }
            else if (this.RenderMode == ChatChannelHelper.Mode.ActivePersistent || this.RenderMode == ChatChannelHelper.Mode.InactivePersistent || this.RenderMode == ChatChannelHelper.Mode.DeletedPersistent)
            {
                script = "javascript:OpenNewMessage('" + WebPath.VirtualAppPath + "Settings/frmChatChannelSettings.aspx', 800, 600);";
            }
            else
            {
                script = ChatChannelScriptHelper.GetInvitePopupScript(ChatChannelInviteEntity.InvitationTypes.AgentSingleRequest);
            }
            ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "OpenInvite", script, true);
            GenerateChatGrid();
        }

        protected void btnView_Click(object sender, EventArgs e)
        {
            OpenChatWindow();
        }

        protected void btnJoin_Click(object sender, EventArgs e)
        {
            OpenChatWindow();
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // Runs DeleteChannels once for each checked grid row id, passing a connection
            // reference between calls.
            EntityBatchProcess<int> proc = new EntityBatchProcess<int>(ChatGrid.HG.CheckedRowIntegers);
            proc.OnProcessItem += new EntityBatchProcess<int>.ProcessItemDlg(DeleteChannels);
            proc.Process();

            // The entity cache is cleared so the rebuilt grid reads channel data after the
            // deletions. The top frame is then asked to reload its section.
            ChatChannelEntity.Cache.Clear();
            GenerateChatGrid();
            ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "updatesection", "top.UpdateSection('reload')", true);
        }

        protected bool DeleteChannels(ref System.Data.IDbConnection connection, int channelID)
        {
            // Returns true for every id; an exception from the delete is not caught here and
            // reaches the batch processor.
            ChatChannelEntity.DeleteChatChannel(ref connection, channelID);
            return true;
        }
        protected void HG_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateChatGrid();
        }

        protected void tmrAutoGridUpdater_Tick(object sender, EventArgs e)
        {
            GenerateChatGrid();
        }

        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            GenerateChatGrid();
        }

        private void OpenChatWindow()
        {
            // Only the first checked row is opened. The id in the script key keeps blocks for
            // different channels apart, and the grid is rebuilt either way.
            if (ChatGrid.HG.CheckedRows.Count > 0)
            {
                string id = ChatGrid.HG.CheckedRows[0];
                int channelID = -1;
                if (Int32.TryParse(id, out channelID))
                {
                    ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "OpenChannel" + id, ChatChannelScriptHelper.GetChannelPopupScript(channelID), true);
                }
            }
            GenerateChatGrid();
        }

        public ChatChannelHelper.Mode RenderMode
        {
            get
            {
                // A missing, empty or unrecognized mode gives AdHocActive. Matching ignores case,
                // so "deletedPersistent" gives DeletedPersistent.
                ChatChannelHelper.Mode mode = ChatChannelHelper.Mode.AdHocActive;
                string modeString = Request.QueryString["mode"] ?? string.Empty;
                if (string.IsNullOrEmpty(modeString)) return mode;
                switch (modeString.ToUpperInvariant())
                {
                    case "BYAGENT":
                        mode = ChatChannelHelper.Mode.ByAgent;
                        break;
                    case "ADHOCACTIVE":
                        mode = ChatChannelHelper.Mode.AdHocActive;
                        break;
                    case "ADHOCINACTIVE":
                        mode = ChatChannelHelper.Mode.AdHocInactive;
                        break;
                    case "DELETEDIMS":
                        mode = ChatChannelHelper.Mode.DeletedIMS;
                        break;
                    case "ACTIVEPERSISTENT":
                        mode = ChatChannelHelper.Mode.ActivePersistent;
                        break;
                    case "INACTIVEPERSISTENT":
                        mode = ChatChannelHelper.Mode.InactivePersistent;
                        break;
                    case "DELETEDPERSISTENT":
                        mode = ChatChannelHelper.Mode.DeletedPersistent;
                        break;
                    case "MANAGER":
                        mode = ChatChannelHelper.Mode.Manager;
                        break;
                }
                return mode;
            }
        }
    }

}
