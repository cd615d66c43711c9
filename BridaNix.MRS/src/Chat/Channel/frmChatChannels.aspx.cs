/*
 * Lists chat channels or instant messages in a grid for the mode, user and global flag read from
 * the query string, and acts on the rows the user has checked. OnInit wires the handlers, pushes
 * the mode into ChatGrid and redirects to Default.aspx when the feature is unavailable. Page_Load
 * then picks the toolbar buttons for the mode on every request, and fills the search list and
 * builds the grid only on first load. Every event handler ends by calling GenerateChatGrid. That
 * method chooses a GenerateGrid overload from the buttons the setup made visible, so the setup
 * must run before any handler does.
 */
using System;
using System.Web.UI;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.ChatChannels;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls.ChatChannelControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using Telerik.Web.UI;
using mode = BridaNix.HelperClasses.ChatChannels.ChatChannelHelper.Mode;

namespace BridaNix.MRS.Chat.Channel
{
    /// <summary>
    /// Page class for listing and connecting to chat channels
    /// </summary>
    public partial class frmChatChannels : CustomPage
    {
        #region Properties

        /// <summary>
        /// Null means not yet parsed or not valid. A missing or non-positive value is never stored,
        /// so the query string is read again on each access and null comes back each time.
        /// </summary>
        private int? _UserID = null;
        /// <summary>
        /// UserID for which we are managing chat channels
        /// </summary>
        public int? UserID
        {
            get
            {
                if (_UserID != null)
                    return _UserID;

                string userIDStr = Request.QueryString["userID"] ?? string.Empty;
                int userID = 0;
                // TryParse leaves 0 on failure, so "abc", "0" and "-5" all fail the positive check
                // below and UserID stays null.
                int.TryParse(userIDStr, out userID);
                if (userID > 0)
                    _UserID = userID;

                return _UserID;
            }
        }

        /// <summary>
        /// Unlike _UserID, a parsed false is stored too, so the query string is read at most once
        /// per request.
        /// </summary>
        private bool? _IsGlobal = null;
        /// <summary>
        /// Flag indicating whether or not the list is for the global org
        /// </summary>
        public bool IsGlobal
        {
            get
            {
                if (_IsGlobal != null)
                    return (bool)_IsGlobal;

                string isGlobal = Request.QueryString["isGlobal"] ?? string.Empty;
                bool tempIsGlobal = false;
                // Only values bool.TryParse accepts, such as "true" in any letter case, give true.
                // Anything else, including a missing value, gives false.
                bool.TryParse(isGlobal, out tempIsGlobal);
                _IsGlobal = tempIsGlobal;
                return (bool)_IsGlobal;
            }
        }

        /// <summary>
        /// The render mode of the grid
        /// </summary>
        public mode RenderMode
        {
            get
            {
                // This value is not cached; it is worked out again from the query string on each
                // access. A missing or unknown mode gives ActiveIM. For example, "manager"
                // upper-cases to MANAGER and gives Manager, while "foo" matches no case and stays
                // ActiveIM.
                mode renderMode = mode.ActiveIM;
                string modeString = Request.QueryString["mode"] ?? string.Empty;
                if (string.IsNullOrEmpty(modeString))
                    return renderMode;
                switch (modeString.ToUpperInvariant())
                {
                    case "BYAGENT":
                        renderMode = mode.ByAgent;
                        break;
                    case "ADHOCACTIVE":
                        renderMode = mode.ActiveIM;
                        break;
                    case "ADHOCINACTIVE":
                        renderMode = mode.InactiveIM;
                        break;
                    case "DELETEDIMS":
                        renderMode = mode.DeletedIMs;
                        break;
                    case "ACTIVEPERSISTENT":
                        renderMode = mode.ActivePersistent;
                        break;
                    case "INACTIVEPERSISTENT":
                        renderMode = mode.InactivePersistent;
                        break;
                    case "DELETEDPERSISTENT":
                        renderMode = mode.DeletedPersistent;
                        break;
                    case "MANAGER":
                        renderMode = mode.Manager;
                        break;
                }
                return renderMode;
            }
        }
        #endregion

        #region Page Setup

        /// <summary>
        /// Called on init of the page
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            btnDelete.Click += btnDelete_Click;
            btnPurge.Click += btnPurge_Click;
            btnUndelete.Click += btnUndelete_Click;
            btnNew.Click += btnNew_Click;
            btnJoin.Click += btnJoin_Click;
            btnView.Click += btnView_Click;
            btnGo.Click += btnGo_Click;
            btnClear.Click += btnClear_Click;
            btnRefresh.Click += btnRefresh_Click;
            tmrAutoGridUpdater.Tick += tmrAutoGridUpdater_Tick;
            ChatGrid.HG.RegenerateGrid += HG_RegenerateGrid;
            // This must come before the redirect check, because IsEnabled reads
            // ChatGrid.RenderMode rather than this page's property.
            this.ChatGrid.RenderMode = this.RenderMode;

            // The page is rejected in three cases: enterprise functionality is off, a global list
            // is asked for by a user who cannot see the manage area, or the setting for the mode's
            // family is off. Response.Redirect with one argument ends the response, so base.OnInit
            // is not reached for a rejected request.
            if (!CustomPage.HasEnterpriseFunctionality || (IsGlobal && !UserHelper.ManagementUser.CanSeeManageArea()) || !IsEnabled())
                Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");

            base.OnInit(e);
        }

        /// <summary>
        /// Called on load of the page
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            ShowGridFooter = true;
            // Load runs before postback event handlers, so the grid already holds these values
            // when a button handler rebuilds it.
            ChatGrid.IsGlobal = IsGlobal;
            ChatGrid.UserID = UserID;

            // Only the three persistent modes count as channels. ByAgent, Manager and the IM modes
            // all get the instant-messages title.
            if (ChatGrid.RenderMode == mode.ActivePersistent || ChatGrid.RenderMode == mode.InactivePersistent || ChatGrid.RenderMode == mode.DeletedPersistent)
                Title = GlobalStrings.Channels;
            else
                Title = GlobalStrings.InstantMessages;

            // set title, page buttons, side bar etc.
            if (ChatGrid.RenderMode == mode.DeletedIMs || ChatGrid.RenderMode == mode.DeletedPersistent)
                SetupDeletedPage();
            else if (ChatGrid.RenderMode == mode.InactiveIM)
                SetupInactiveIMPage();
            else if (ChatGrid.RenderMode == mode.ActivePersistent)
                SetupActivePersistentPage();
            else if (ChatGrid.RenderMode == mode.InactivePersistent)
                SetupInactivePersistentPage();
            else
                SetupActiveIMPage();

            // The setup chain above runs on every request; ByAgent and Manager fall through to the
            // active-IM setup. On postbacks nothing more happens here: the handler that fires
            // rebuilds the grid, using the button visibility the setup has just fixed.
            if (!IsPostBack)
            {
                // Load the search types into the drop down box
                if (ChatGrid.RenderMode == mode.ActivePersistent || ChatGrid.RenderMode == mode.InactivePersistent || ChatGrid.RenderMode == mode.DeletedPersistent)
                    ddSearchType.Items.AddRange(ChatGrid.SearchTypes.ToArray());
                else
                    ddSearchType.Items.AddRange(ChatGrid.IMSearchTypes.ToArray());

                // Search Stuff
                if (!string.IsNullOrEmpty(ChatGrid.SearchCriteria))
                {
                    // If the grid already holds search criteria on first load, the search box, the
                    // search type and the visible search row are restored from it.
                    txtSearchString.Text = ChatGrid.SearchCriteria;
                    ddSearchType.SelectedValue = ChatGrid.SearchType;
                    ShowSearchRow = true;
                }

                GenerateChatGrid();
            }
        }
        #endregion

        #region Page Methods

        /// <summary>
        /// Check if the enterprise option is enabled
        /// </summary>
        /// <returns>true if enabled.</returns>
        private bool IsEnabled()
        {
            // Each mode family is checked against its own setting. Manager matches neither list,
            // so it is always enabled here. For example, ByAgent with the instant messenger
            // setting off returns false.
            if (this.ChatGrid.RenderMode == mode.ActivePersistent || this.ChatGrid.RenderMode == mode.InactivePersistent || this.ChatGrid.RenderMode == mode.DeletedPersistent)
            {
                if (!Global.Settings.DB_EnableAgentChatRooms)
                {
                    return false;
                }
            }

            if (this.ChatGrid.RenderMode == mode.ActiveIM || this.ChatGrid.RenderMode == mode.InactiveIM || this.ChatGrid.RenderMode == mode.DeletedIMs || this.ChatGrid.RenderMode == mode.ByAgent)
            {
                if (!Global.Settings.DB_EnableAgentInstantMessenger)
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Regenerates the chat grid.
        /// </summary>
        private void GenerateChatGrid()
        {
            // Based on buttons show, determine which grid to create
            ButtonBarDeleteIcon deleteButton = null;
            // The setups never show btnDelete and btnPurge together. On the deleted page btnPurge
            // fills the delete slot; elsewhere btnDelete does, if it is shown at all.
            ButtonBarEditIcon editButton = null;

            if (btnDelete.Visible)
                deleteButton = btnDelete;
            else if (btnPurge.Visible)
                deleteButton = btnPurge;

            if (btnEdit.Visible)
                editButton = btnEdit;

            // An edit button shown without a delete button would be dropped here and the
            // parameterless overload used. No setup in this page produces that case, because edit
            // is only shown alongside delete.
            if (deleteButton != null)
            {
                if (editButton == null) // Can't have edit button without delete button
                    ChatGrid.GenerateGrid(deleteButton);
                else
                    ChatGrid.GenerateGrid(deleteButton, editButton);
            }
            else
            {
                ChatGrid.GenerateGrid();
            }
        }

        /// <summary>
        /// Sets the active persistent page.
        /// </summary>
        private void SetupActivePersistentPage()
        {
            // For persistent channels, only the global view gets edit popups, delete, edit and
            // new; other users can only join.
            ChatGrid.IsEditPopup = IsGlobal;

            // Update Header
            btnView.Visible = false;
            btnJoin.Visible = true;
            btnDelete.Visible = IsGlobal;
            btnEdit.Visible = IsGlobal;
            btnPurge.Visible = false;
            btnUndelete.Visible = false;
            btnNew.Visible = IsGlobal;

            // Active lists bind the context menu to btnJoin; inactive and deleted lists pass
            // btnView instead.
            HyperContextMenu1.CreateMenu(ChatGrid.HG, null, btnJoin);
        }

        /// <summary>
        /// Sets the inactive persistent page.
        /// </summary>
        private void SetupInactivePersistentPage()
        {
            // This mirrors the active persistent setup, except that View replaces Join.
            ChatGrid.IsEditPopup = IsGlobal;

            // Update Header
            btnView.Visible = true;
            btnJoin.Visible = false;
            btnDelete.Visible = IsGlobal;
            btnEdit.Visible = IsGlobal;
            btnPurge.Visible = false;
            btnUndelete.Visible = false;
            btnNew.Visible = IsGlobal;

            HyperContextMenu1.CreateMenu(ChatGrid.HG, null, btnView);
        }

        /// <summary>
        /// Sets the active I m page.
        /// </summary>
        private void SetupActiveIMPage()
        {
            // Update Header
            btnView.Visible = false;
            // With no delete or edit button shown, GenerateChatGrid uses the parameterless
            // overload for this page. The same applies to ByAgent and Manager, which use this
            // setup.
            btnJoin.Visible = true;
            btnDelete.Visible = false;
            btnEdit.Visible = false;
            btnPurge.Visible = false;
            btnUndelete.Visible = false;
            btnNew.Visible = true;

            HyperContextMenu1.CreateMenu(ChatGrid.HG, null, btnJoin);
        }

        /// <summary>
        /// Sets the inactive I m page.
        /// </summary>
        private void SetupInactiveIMPage()
        {
            // Update Header
            btnView.Visible = true;
            btnJoin.Visible = false;
            // Inactive IMs can be deleted whether or not the view is global. Edit stays hidden, so
            // the single-button overload is used.
            btnDelete.Visible = true;
            btnEdit.Visible = false;
            btnPurge.Visible = false;
            btnUndelete.Visible = false;
            btnNew.Visible = true;

            HyperContextMenu1.CreateMenu(ChatGrid.HG, null, btnView);
        }

        /// <summary>
        /// Sets the deleted page.
        /// </summary>
        private void SetupDeletedPage()
        {
            // Update Header
            btnView.Visible = true;
            btnEdit.Visible = false;
            btnJoin.Visible = false;
            btnDelete.Visible = false;
            // Purge and undelete are only offered on the deleted pages; purge becomes the grid's
            // delete button.
            btnPurge.Visible = true;
            btnUndelete.Visible = true;
            btnNew.Visible = false;

            HyperContextMenu1.CreateMenu(ChatGrid.HG, null, btnView);
        }

        #endregion

        #region Page Events

        /// <summary>
        /// Called on click of new.
        /// </summary>
        protected void btnNew_Click(object sender, EventArgs e)
        {
            string script = string.Empty;
            // ByAgent with a valid user ID opens a private invite seeded with that ID. Persistent
            // modes open the channel settings page in an 800 by 600 window. Every other mode opens
            // a plain private invite.
            if (UserID != null && RenderMode == mode.ByAgent)
            {
                script = ChatChannelScriptHelper.GetInvitePopupScript(ChatChannelInviteEntity.InvitationTypes.Private, null, null, UserID.Value.ToString());
            }
            else if (RenderMode == mode.ActivePersistent || RenderMode == mode.InactivePersistent || RenderMode == mode.DeletedPersistent)
                script = "javascript:OpenNewMessage('" + WebPath.VirtualAppPath + "Settings/frmChatChannelSettings.aspx', 800, 600);";
            else
                script = ChatChannelScriptHelper.GetInvitePopupScript(ChatChannelInviteEntity.InvitationTypes.Private);

            // The script is registered under one fixed key, so only one invite script goes out per
            // response. The grid is then rebuilt, as every handler here does.
            ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "OpenInvite", script, true);
            GenerateChatGrid();
        }

        /// <summary>
        /// Called on click of view.
        /// </summary>
        protected void btnView_Click(object sender, EventArgs e)
        {
            OpenChatWindow();
        }

        /// <summary>
        /// Called on click of join.
        /// </summary>
        protected void btnJoin_Click(object sender, EventArgs e)
        {
            OpenChatWindow();
        }

        /// <summary>
        /// Called on click of delete.
        /// </summary>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // Each checked row ID is deleted one by one. The cache is then cleared so the rebuilt
            // grid does not show stale channel data.
            foreach (int channelID in ChatGrid.HG.CheckedRowIntegers)
                ChatChannelEntity.DeleteChatChannel(channelID);

            ChatChannelCache.Clear();
            GenerateChatGrid();
        }

        /// <summary>
        /// Called on click of undelete.
        /// </summary>
        protected void btnUndelete_Click(object sender, EventArgs e)
        {
            // Unlike delete and purge, recovery here is followed by no cache clear before the grid
            // is rebuilt.
            foreach (int channelID in ChatGrid.HG.CheckedRowIntegers)
                ChatChannelEntity.RecoverChatChannel(channelID);

            GenerateChatGrid();
        }

        /// <summary>
        /// Called on click of purge.
        /// </summary>
        protected void btnPurge_Click(object sender, EventArgs e)
        {
            // This follows the same pattern as delete: each checked ID is purged, the cache is
            // cleared, then the grid is rebuilt.
            foreach (int channelID in ChatGrid.HG.CheckedRowIntegers)
                ChatChannelEntity.PurgeChatChannel(channelID);

            ChatChannelCache.Clear();
            GenerateChatGrid();
        }

        /// <summary>
        /// Called on regeneration of the grid.
        /// </summary>
        protected void HG_RegenerateGrid(object sender, EventArgs args)
        {
            // The grid can ask for its own rebuild through this event; the page answers with the
            // same button-driven build as its other handlers.
            GenerateChatGrid();
        }

        /// <summary>
        /// Called on click of go.
        /// </summary>
        protected void btnGo_Click(object sender, EventArgs e)
        {
            // Going back to page 0 keeps a smaller result set from being shown at a page index
            // past its end. For example, a search that returns one page, run from page 3, would
            // otherwise show nothing.
            HyperPager1.CurrentPageIndex = 0;
            ChatGrid.SearchCriteria = txtSearchString.Text;
            ChatGrid.SearchType = ddSearchType.SelectedValue;
            ShowSearchRow = true;
            GenerateChatGrid();
        }

        /// <summary>
        /// Called on click of clear search.
        /// </summary>
        protected void btnClear_Click(object sender, EventArgs e)
        {
            // Clearing the search resets the page and search state the same way Go sets it, then
            // hides the search row.
            HyperPager1.CurrentPageIndex = 0;
            ChatGrid.SearchCriteria = string.Empty;
            ChatGrid.SearchType = string.Empty;
            ShowSearchRow = false;
            GenerateChatGrid();
        }

        /// <summary>
        /// Called on tick of auto grid updater.
        /// </summary>
        protected void tmrAutoGridUpdater_Tick(object sender, EventArgs e)
        {
            // Each timer tick rebuilds the whole grid; how often it fires is set outside this
            // code.
            GenerateChatGrid();
        }

        /// <summary>
        /// Called on click of refresh.
        /// </summary>
        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            GenerateChatGrid();
        }

        /// <summary>
        /// Opens the chat channel view window
        /// </summary>
        private void OpenChatWindow()
        {
            // Open the window
            if (ChatGrid.HG.CheckedRows.Count > 0)
            {
                // Only the first checked row is opened; any others are ignored. A row ID that is
                // not numeric registers no script. The script key includes the row ID, so
                // different channels get distinct keys.
                string checkedRow = ChatGrid.HG.CheckedRows[0];
                int channelID = -1;
                if (int.TryParse(checkedRow, out channelID))
                    ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "OpenChannel" + checkedRow, ChatChannelScriptHelper.GetChannelPopupScript(channelID, true), true);
            }

            // The grid is rebuilt even when no row is checked and no window opens.
            GenerateChatGrid();
        }
        #endregion
    }
}
