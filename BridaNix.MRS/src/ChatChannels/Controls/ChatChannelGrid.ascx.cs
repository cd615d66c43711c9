/*
 * Builds and binds the chat channel grid for management or history views. GenerateGrid clears the
 * columns and adds a double-click URL column, a checkbox column and the columns from the factory,
 * plus a preview-pane column outside History mode, then binds the rows from GetGridData.
 * GetGridData fetches channels for the current RenderMode and UserID, newest first, and filters
 * them by SearchType and SearchCriteria. Those two values live in session state, so they carry
 * across requests and must be set before GenerateGrid runs. The dropdown values in SearchTypes and
 * IMSearchTypes upper-case to the filter's case labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.Web.WebControls;
using EvbeDex.HyperControls;
using BridaNix.HelperClasses;
using BridaNix.Data;
using BridaNix.HelperClasses.Chat;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.WhosOn;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Interface;

namespace BridaNix.MRS.ChatChannels.Controls
{
	public class ChatChannelGrid : System.Web.UI.UserControl
	{
        /// <summary>
        /// Row shape bound to the grid; the column factory and the search types address its
        /// properties by name, such as "EnabledText" or "DateCreated".
        /// </summary>
        private struct ChatChannelGridItem
        {
            public string Status { get; set; }
            public int Key { get; set; }
            public string ImageUrl { get; set; }
            public string Name { get; set; }
            public string StartedBy { get; set; }
            public int Participants { get; set; }
            public DateTime DateCreatedUTC { get; set; }
            public DateTime DateModifiedUTC { get; set; }
            public DateTime DateDeletedUTC { get; set; }
            public string EnabledText { get; set; }
        }

        protected HyperGrid HyperGrid1;

        /// <summary>
        /// A plain auto-property that is not kept between requests, so on postbacks it holds only
        /// what is assigned during the current request.
        /// </summary>
        public ChatChannelHelper.Mode RenderMode { get; set; }
        public HyperGrid HG { get { return HyperGrid1; } }

        /// <summary>
        /// List items for the search type dropdown of the channel grid.
        /// </summary>
        public List<ListItem> SearchTypes
        {
            get
            {
                // Each value, once upper-cased, matches a case label in GetGridData, so renaming
                // one silently disables that filter.
                var SearchListItems = new List<ListItem>();
                SearchListItems.Add(new ListItem(GlobalStrings.Name, "Name"));
                SearchListItems.Add(new ListItem(GlobalStrings.DateCreated, "DateCreated"));
                if (RenderMode == ChatChannelHelper.Mode.History)
                {
                    SearchListItems.Add(new ListItem(GlobalStrings.DateModified, "DateModified"));
                    SearchListItems.Add(new ListItem(GlobalStrings.Enabled, "EnabledText"));
                }

                return SearchListItems;
            }
        }
        /// <summary>
        /// List items for the search type dropdown of the instant message grid.
        /// </summary>
        public List<ListItem> IMSearchTypes
        {
            get
            {
                // Identical to SearchTypes, except that "StartedBy" replaces "Name" as the first
                // choice.
                var SearchListItems = new List<ListItem>();
                SearchListItems.Add(new ListItem(GlobalStrings.StartedBy, "StartedBy"));
                SearchListItems.Add(new ListItem(GlobalStrings.DateCreated, "DateCreated"));
                if (RenderMode == ChatChannelHelper.Mode.History)
                {
                    SearchListItems.Add(new ListItem(GlobalStrings.DateModified, "DateModified"));
                    SearchListItems.Add(new ListItem(GlobalStrings.Enabled, "EnabledText"));
                }

                return SearchListItems;
            }
        }

        /// <summary>
        /// Search criteria that was used
        /// </summary>
        public string SearchCriteria
        {
            get
            {
                // A missing session entry becomes "", which the next check turns into
                // String.Empty, so callers never get null.
                object value = (Session["ChatChannelSettingsSearchCriteria"] != null ? Session["ChatChannelSettingsSearchCriteria"] : "");
                if (value != null && !String.IsNullOrEmpty(value.ToString()))
                    return value.ToString();
                return String.Empty;
            }
            set { Session["ChatChannelSettingsSearchCriteria"] = value; }
        }
        /// <summary>
        /// Search type that was used
        /// </summary>
        public string SearchType
        {
            get
            {
                object value = (Session["ChatChannelSettingsSearchType"] != null ? Session["ChatChannelSettingsSearchType"] : "");
                if (value != null && !String.IsNullOrEmpty(value.ToString()))
                    return value.ToString();
                return String.Empty;
            }
            set { Session["ChatChannelSettingsSearchType"] = value; }
        }
        public bool IsGlobal { get; set; }
        public int? UserID { get; set; }
        public bool IsEditPopup { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            // On the first request the mode is set to Management; on postbacks it is left to
            // whatever the host assigns.
            if (!IsPostBack)
            {
                RenderMode = ChatChannelHelper.Mode.Management;
            }
        }

        /// <summary>
        /// Generates the grid
        /// </summary>
        /// <returns></returns>
        public int GenerateGrid()
        {
            return GenerateGrid(null, null);
        }

        /// <summary>
        /// Generates the grid
        /// </summary>
        /// <param name="btnDelete">Delete Button</param>
        /// <returns></returns>
        public int GenerateGrid(MenuItem btnDelete)
        {
            return GenerateGrid(btnDelete, null);
        }

        /// <summary>
        /// Generates the grid
        /// </summary>
        /// <param name="btnDelete">Delete Button</param>
        /// <param name="btnEdit">Edit Button</param>
        /// <returns></returns>
        public int GenerateGrid(MenuItem btnDelete, ButtonBarEditIcon btnEdit)
        {
            // Clearing first lets repeated calls within one request rebuild the grid without
            // duplicating columns.
            this.HyperGrid1.Columns.Clear();
            var urlColumn = new HGUrlColumn();
            // The double-click URL opens the read-only preview in a 600x550 popup, or in
            // edit-popup mode the settings page in an 800x600 popup; {0} is filled with the row's
            // Key.
            if(!this.IsEditPopup)
            {
                urlColumn = new HGUrlColumn("Key", "javascript:OpenNewMessage('" + WebPath.VirtualAppPath + "ChatChannels/frmChatChannelPreview.aspx?channelId={0}', 600, 550);");
                HyperGrid1.Columns.Add(urlColumn);
                HyperGrid1.DoubleClickUrlColumn = urlColumn;
            }
            else
            {
                urlColumn = new HGUrlColumn("Key", "javascript:OpenNewMessage('" + WebPath.VirtualAppPath + "Settings/frmChatChannelSettings.aspx?channelId={0}', 800, 600);");
                HyperGrid1.Columns.Add(urlColumn);
                HyperGrid1.DoubleClickUrlColumn = urlColumn;
            }
                
            // Checkbox selection is keyed on the channel ID, as the URL columns are.
            HyperGrid1.Columns.Add(new HGCheckBoxColumn("Key"));
            bool noColumns = false;
            GridColumnFactory.CreateHypergridColumns(HyperGrid1, PageIDType.ChatChannels, out noColumns);

            List<ChatChannelGridItem> data = GetGridData();

            // The delete-key callback is wired only when a delete menu item is supplied; the edit
            // button argument is not used here.
            if (btnDelete != null)
                HyperGrid1.DeleteKeyCallback = btnDelete.GetDeleteScriptName();
            
            // History
            if (RenderMode != ChatChannelHelper.Mode.History)
            {
                HGUrlColumn previewUrlCol = new HGUrlColumn("Key", WebPath.VirtualAppPath + "ChatChannels/frmChatChannelPreview.aspx?channelId={0}");
                HyperGrid1.Columns.Add(previewUrlCol);
                HyperGrid1.PreviewUrlColumn = previewUrlCol;
                HyperGrid1.PreviewPaneCallback = "NavPreviewPane";
            }

            HyperGrid1.UseAutoSelect = true;
            HyperGrid1.UseAutoFocus = false;
            HyperGrid1.QuickBind(data);

            // Returns the number of rows after search filtering, not the total number of channels.
            return data.Count;
        }

        /// <summary>
        /// Gets the list of items to display
        /// </summary>
        /// <returns></returns>
        private List<ChatChannelGridItem> GetGridData()
		{
            List<ChatChannelGridItem> returnValue = new List<ChatChannelGridItem>();

            // Get history or management channels
            var channels = ChatChannelHelper.GetChatChannels(RenderMode, this.UserID).OrderByDescending(c => c.DateCreatedUTC);

            // Filter based on search type
            foreach (ChatChannelEntity channel in channels)
            {
                bool include = true;
                // An empty or unknown SearchType matches no case, so include stays true and every
                // channel is listed.
                switch (SearchType.ToUpperInvariant())
                {
                    case "NAME":
                        include = channel.ChatChannelName.ContainsInvariant(SearchCriteria.ToLowerInvariant());
                        break;
                    case "STARTEDBY":
                        include = channel.StartedBy.ContainsInvariant(SearchCriteria.ToLowerInvariant());
                        break;
                    case "DATECREATED":
                        // Dates are compared in the management user's time zone, as the text of
                        // DateTime.ToString, so the criteria must match that formatted text.
                        DateTime createDateTime = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(channel.DateCreatedUTC);
                        include = createDateTime.ToString().ContainsInvariant(SearchCriteria.ToLowerInvariant());
                        break;
                    case "DATEMODIFIED":
                        DateTime modifiedDateTime = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(channel.DateModifiedUTC);
                        include = modifiedDateTime.ToString().ContainsInvariant(SearchCriteria.ToLowerInvariant());
                        break;
                    case "ENABLEDTEXT":
                        // The criteria is tested against the localized Yes or No text, depending
                        // on whether the channel is active and enabled. For example, an inactive
                        // channel is included only when the upper-cased criteria is contained in
                        // GlobalStrings.No, even if the channel is enabled.
                        include = (!channel.IsInactive && channel.IsEnabled && GlobalStrings.Yes.ContainsInvariant(SearchCriteria.ToUpperInvariant())) ||
                                  ((channel.IsInactive || !channel.IsEnabled) && GlobalStrings.No.ContainsInvariant(SearchCriteria.ToUpperInvariant()));
                        break;
                }

                if (include)
                {
                    returnValue.Add(new ChatChannelGridItem
                    {
                        Key = (channel.ChatChannelID),
                        Name = (channel.ChatChannelName),
                        StartedBy = String.IsNullOrEmpty(channel.StartedBy) ? GlobalStrings.Unknown : channel.StartedBy,
                        Participants = OnlineAgentTracker.ActiveAgentsInChatChannel(channel.ChatChannelID).Count,
                        DateCreatedUTC = channel.DateCreatedUTC,
                        DateModifiedUTC = channel.DateModifiedUTC,
                        DateDeletedUTC = channel.DateInactiveUTC ?? channel.DateModifiedUTC,
                        EnabledText = (channel.IsInactive || !channel.IsEnabled) ? GlobalStrings.No : GlobalStrings.Yes,
                        Status = !channel.IsInactive ? "<span class=\"StatusOpenText\">" + ResourceManager.GetGlobalResourceString("@Active") + "</span>" :
                        channel.IsDeleted ? "<span class=\"StatusClosedText\">" + ResourceManager.GetGlobalResourceString("@Inactive") + "</span> <span class=\"StatusDeletedText\">" + ResourceManager.GetGlobalResourceString("@Deleted") + "</span>" :
                        "<span class=\"StatusClosedText\">" + ResourceManager.GetGlobalResourceString("@Inactive") + "</span>"
                    });
                }
            }
            
            return returnValue;
		}

        /// <summary>
        /// Determines if the channel can be chatted in
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public bool IsAvailable(ChatChannelEntity channel)
        {
            // A channel is available only when all three hold: not deleted, not inactive and
            // enabled.
            return !channel.IsDeleted && !channel.IsInactive && channel.IsEnabled;
        }
	}
}
