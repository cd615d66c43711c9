/*
 * Lists chat channels in a grid that can be searched, deleted from, refreshed by hand and
 * refreshed by a timer. OnInit wires the button and timer handlers, then sends the user to the
 * default page when enterprise functionality or agent chat rooms are off. Page_Load sets the grid
 * to manager mode and builds its context menu on every request. On the first request it also fills
 * the search types, restores any search the grid still holds and builds the grid. Every handler
 * that changes data or the search ends by calling ChatGrid.GenerateGrid with the delete and edit
 * buttons.
 */
using System;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using BridaNix.Data;
using System.Linq;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.ChatChannels;
using BridaNix.MRS.UserControls.ChatChannelControls;

namespace BridaNix.MRS.Settings
{
    public partial class frmChatChannelsSettings : CustomPage
    {
        #region Properties
        /// <summary>
        /// Page number kept in session, so it lasts across requests for the same user; it reads as
        /// 0 until something has been stored.
        /// </summary>
        private int SavedPageNum
        {
            get
            {
                if (Session["LastChatChannelsSettingsSavedPageNum"] == null)
                {
                    return 0;
                }
                return (int) Session["LastChatChannelsSettingsSavedPageNum"];
            }
            set { Session["LastChatChannelsSettingsSavedPageNum"] = value; }
        }
        #endregion
        #region Methods
        protected override void OnInit(EventArgs e)
        {
            btnGo.Click += btnGo_Click;
            btnClear.Click += btnClear_Click;
            btnNew.Click += btnNew_Click;
            btnDelete.Click += btnDelete_Click;
            btnRefresh.Click += btnRefresh_Click;
            tmrAutoGridUpdater.Tick += tmrAutoGridUpdater_Tick;
            // Response.Redirect with only a URL ends the response, so base.OnInit is not reached
            // for users who are sent away.
            if (!HasEnterpriseFunctionality || !Global.Settings.DB_EnableAgentChatRooms)
                Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            ChatGrid.RenderMode = ChatChannelHelper.Mode.Manager;

            // Built outside the IsPostBack check, so the menu is set up again on postbacks as
            // well.
            HyperContextMenu1.CreateMenu(ChatGrid.HG, null, btnEdit, btnDelete);
            Title = GlobalStrings.ChatChannels;
            if (!IsPostBack)
            {
                ddSearchType.Items.AddRange(ChatGrid.SearchTypes.ToArray());
                // When the grid already holds search criteria, the box, the search type and the
                // search row are restored to match them.
                if (!string.IsNullOrEmpty(ChatGrid.SearchCriteria))
                {
                    txtSearchString.Text = ChatGrid.SearchCriteria;
                    ddSearchType.SelectedValue = ChatGrid.SearchType;
                    ShowSearchRow = true;
                }
                ChatGrid.GenerateGrid(btnDelete, btnEdit);
            }
        }

        /// <summary>
        /// Each timer tick rebuilds the grid, so the list stays current without any user action.
        /// </summary>
        protected void tmrAutoGridUpdater_Tick(object sender, EventArgs e)
        {
            ChatGrid.GenerateGrid(btnDelete, btnEdit);
        }

        protected void btnNew_Click(object sender, EventArgs e)
        {
            Response.Redirect(WebPath.VirtualAppPath + "Settings/frmChatChannelSettings.aspx");
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // Checked row keys are strings; empty, non-numeric and negative keys are skipped. For
            // example "12" deletes channel 12, while "" and "-1" delete nothing.
            int chatChannelId = -1;
            foreach (string s in ChatGrid.HG.CheckedRows)
            {
                if (!string.IsNullOrEmpty(s) && int.TryParse(s, out chatChannelId) && chatChannelId > -1)
                {
                    ChatChannelEntity.DeleteChatChannel(chatChannelId);
                }
            }
            ChatGrid.GenerateGrid(btnDelete, btnEdit);
        }

        protected void btnGo_Click(object sender, EventArgs e)
        {
            ChatGrid.SearchCriteria = txtSearchString.Text;
            ChatGrid.SearchType = ddSearchType.SelectedValue;
            ShowSearchRow = true;
            ChatGrid.GenerateGrid(btnDelete, btnEdit);
        }

        protected void btnClear_Click(object sender, EventArgs e)
        {
            txtSearchString.Text = string.Empty;
            // Index 0 puts the drop-down back on its first search type, and the grid's saved
            // search is emptied too.
            ddSearchType.SelectedIndex = 0;
            ChatGrid.SearchCriteria = string.Empty;
            ChatGrid.SearchType = string.Empty;
            ShowSearchRow = false;
            ChatGrid.GenerateGrid(btnDelete, btnEdit);
        }

        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            ChatGrid.GenerateGrid(btnDelete, btnEdit);
        }
        #endregion
    }
}
