using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.HelperClasses.ChatChannels;

namespace BridaNix.MRS.UserControls.ChatChannelControls
{
    /// <summary>
    /// The control that retrives and handles the rendering of information provided by the hyper grid.  This control also provides enhanced functionality to search the grid when told to do so.
    /// </summary>
    public class ChatChannelGrid : System.Web.UI.UserControl
    {
        protected HyperGrid HyperGrid1;

        /// <summary>
        /// Gets or sets the mode the Chat Channel Grid is set to.
        /// </summary>
        public ChatChannelHelper.Mode RenderMode { get; set; }

        /// <summary>
        /// Gets the hyper grid. 
        /// </summary>
        public HyperGrid HG
        {
            get { return HyperGrid1; }
        }
        /// <summary>
        /// Stores array of search types for the searchbox and converts those into listItems.
        /// </summary>
        public List<ListItem> SearchTypes
        {
            get
            {
                List<ListItem> oList = new List<ListItem>();

                oList.Add(new ListItem(GlobalStrings.ChannelName, "Name"));
                oList.Add(new ListItem(GlobalStrings.DateCreated, "DateCreated"));
                if (RenderMode == ChatChannelHelper.Mode.Manager)
                {
                    oList.Add(new ListItem(GlobalStrings.DateModified, "DateModified"));
                    oList.Add(new ListItem(GlobalStrings.Enabled, "EnabledText"));
                }

                return oList;
            }
        }
        
        /// <summary>
        /// Stores array of search types the searchbox will search.
        /// </summary>
        public List<ListItem> IMSearchTypes
        {
            get
            {
                List<ListItem> oList = new List<ListItem>();

                oList.Add(new ListItem(GlobalStrings.StartedBy, "StartedBy"));
                oList.Add(new ListItem(GlobalStrings.DateCreated, "DateCreated"));
                if (RenderMode == ChatChannelHelper.Mode.Manager)
                {
                    oList.Add(new ListItem(GlobalStrings.DateModified, "DateModified"));
                    oList.Add(new ListItem(GlobalStrings.Enabled, "EnabledText"));
                }

                return oList;
            }
        }


        /// <summary>
        /// Gets or sets the saved search criteria.
        /// </summary>
        public string SearchCriteria
        {
            get
            {
                // The session value is read fresh on every access, so the search survives
                // postbacks and page changes for the whole user session; a missing entry reads as
                // an empty string, never null.
                string criteria = Session["ChatChannelSettingsSearchCriteria"] != null ? Session["ChatChannelSettingsSearchCriteria"].ToString() : "";
                if (criteria != null && !string.IsNullOrEmpty(criteria.ToString()))
                    return criteria.ToString();
                else
                    return string.Empty;
            }
            set { Session["ChatChannelSettingsSearchCriteria"] = value; }
        }

        /// <summary>
        /// Gets or sets the saved search type.
        /// </summary>
        public string SearchType
        {
            get
            {
                string type = Session["ChatChannelSettingsSearchType"] != null ? Session["ChatChannelSettingsSearchType"].ToString() : "";
                if (type != null && !string.IsNullOrEmpty(type.ToString()))
                    return type.ToString();
                else
                    return string.Empty;
            }
            set { Session["ChatChannelSettingsSearchType"] = value; }
        }
        /// <summary>
        /// Gets or sets the IsGlobal indicator.  If it is IsGlobal then it isn't associated to a specific user.
        /// </summary>
        public Boolean IsGlobal { get; set; }

        /// <summary>
        /// Gets or sets the UserID.
        /// </summary>
        public int? UserID { get; set; }

        /// <summary>
        /// Gets or sets whether the grid is on the Edit page.
        /// </summary>
        public bool IsEditPopup { get; set; }

        /// <summary>
        /// Handles in the Page's Loading Event.  Sets the default render mode when the page is first loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // RenderMode is not stored in view state, so on postbacks it keeps whatever the
            // hosting page assigned; only the first request is forced to ActiveIM here.
            if (!IsPostBack)
            {
                RenderMode = ChatChannelHelper.Mode.ActiveIM;
            }
        }

        /// <summary>
        /// Generates the chatChannels HG2 with no delete command and no edit icon on clicking the delete keyboard button
        /// </summary>
        public void GenerateGrid()
        {
            GenerateGrid(null);
        }

        /// <summary>
        /// Generates the chatChannels HG2 with the delete command configured to the delete keyboard button
        /// </summary>
        /// <param name="btnDelete">ButtonBarDeleteIcon The existing delete button that exists implemented in all management grids</param>
        public void GenerateGrid(ButtonBarDeleteIcon btnDelete)
        {
            GenerateGrid(btnDelete, null);
        }

        /// <summary>
        /// Generates the IMChannels HG with the delete and edit commands configured to the delete keyboard button
        /// </summary>
        /// <param name="btnDelete">ButtonBarDeleteIcon The existing delete button that exists implemented in all management grids</param>
        /// <param name="btnEdit">ButtonBarEditIcon The existing edit button that exists implemented in all management grids</param>
        public void GenerateGrid(ButtonBarDeleteIcon btnDelete, ButtonBarEditIcon btnEdit)
        {
            // Columns are cleared first because this may run again on postback, and adding without
            // clearing would duplicate every column.
            HyperGrid1.Columns.Clear();
            ChatChannelEntity o = new ChatChannelEntity();
            HGUrlColumn colName;

            // Passing an edit button means the grid is for managing channels, so the key links to
            // the settings page; without one it opens the live channel in an 800 by 600 window.
            if (btnEdit != null)
            {
                if (IsEditPopup == false)
                {
                    colName = new HGUrlColumn("Key", WebPath.VirtualAppPath + "Settings/frmChatChannelSettings.aspx?channelId={0}");
                }
                else
                {
                    // On the edit popup the settings page opens in a new window through client
                    // script rather than replacing the current page.
                    colName = new HGUrlColumn("Key", "javascript:OpenNewMessage('" + WebPath.VirtualAppPath + "Settings/frmChatChannelSettings.aspx?channelId={0}', 800, 600);");
                }
            }
            else
            {
                colName = new HGUrlColumn("Key", "javascript:OpenNewMessage('" + WebPath.VirtualAppPath + "Chat/Channel/frmChatChannel.aspx?channelId={0}', 800, 600);");
            }

            HyperGrid1.Columns.Add(colName);
            // Double-clicking a row follows the same link as the key column, so both stay
            // consistent whatever target was chosen above.
            HyperGrid1.DoubleClickUrlColumn = colName;

            HyperGrid1.Columns.Add(new HGCheckBoxColumn("Key"));
            HyperGrid1.Columns.Add(new HGImageColumn("ImageUrl", HelperClasses.UserHelper.SelectedSkinVPath + "Images/16x16/{0}") { CssClass = "statusimage" });
            // Modes focused on who started a channel show StartedBy in the second text column,
            // while the remaining modes show the channel name, so the column set depends on
            // RenderMode being set before this call.
            if (RenderMode == ChatChannelHelper.Mode.ActiveIM || RenderMode == ChatChannelHelper.Mode.ByAgent || RenderMode == ChatChannelHelper.Mode.InactiveIM || RenderMode == ChatChannelHelper.Mode.DeletedIMs)
                HyperGrid1.Columns.Add(new HGDataColumn("StartedBy", GlobalStrings.StartedBy));
            else
                HyperGrid1.Columns.Add(new HGDataColumn("Name", GlobalStrings.ChannelName));
            // Inactive channels have no live participants, so the count column is omitted in that
            // mode.
            if (RenderMode != ChatChannelHelper.Mode.InactiveIM)
            {
                HyperGrid1.Columns.Add(new HGNumberColumn("Participants", GlobalStrings.Participants)
                {
                    DashOnZero = true,
                    DashOnEmpty = true,
                    HorizontalAlign = HorizontalAlign.Center
                });
            }
            HyperGrid1.Columns.Add(new HGDateTimeColumn("DateCreatedUTC", GlobalStrings.DateCreated)
            {
                TimeZone = HelperClasses.UserHelper.ManagementUser.TimeZone,
                DataFormatString = "{0:d} {0:t}"
            });
            if (RenderMode == ChatChannelHelper.Mode.Manager)
            {
                HyperGrid1.Columns.Add(new HGDateTimeColumn("DateModifiedUTC", GlobalStrings.DateModified) { TimeZone = HelperClasses.UserHelper.ManagementUser.TimeZone, DataFormatString = "{0:d} {0:t}" });
                HyperGrid1.Columns.Add(new HGDataColumn("EnabledText", GlobalStrings.Enabled));
                HyperGrid1.LastColumn.HorizontalAlign = HorizontalAlign.Center;
            }
            if (RenderMode == ChatChannelHelper.Mode.InactiveIM)
            {
                HyperGrid1.Columns.Add(new HGDateTimeColumn("DateDeletedUTC", GlobalStrings.DateEnded) { TimeZone = HelperClasses.UserHelper.ManagementUser.TimeZone, DataFormatString = "{0:d} {0:t}" });
            }

            // Data is gathered after the columns are set up but before binding, so SearchType and
            // SearchCriteria in the session decide which rows appear.
            List<ChatChannelGridItem> oList = GetGridData();

            if (btnDelete != null)
            {
                HyperGrid1.DeleteKeyCallback = btnDelete.GetJavascriptCommand();
            }

            // The preview column is added after the visible columns so it is the last one and is
            // used only to feed the preview pane.
            if (RenderMode != ChatChannelHelper.Mode.Manager)
            {
                HGUrlColumn colUrl;
                colUrl = new HGUrlColumn("Key", WebPath.VirtualAppPath + "Chat/Channel/frmChatChannelPreview.aspx?channelId={0}");
                HyperGrid1.Columns.Add(colUrl);
                HyperGrid1.PreviewUrlColumn = colUrl;
                HyperGrid1.PreviewPaneCallback = "NavPreviewPane";
            }

            HyperGrid1.UseAutoSelect = true;
            HyperGrid1.UseAutoFocus = false;
            HyperGrid1.QuickBind(oList);
        }

        private List<ChatChannelGridItem> GetGridData()
        {
            List<ChatChannelGridItem> oList = new List<ChatChannelGridItem>();
            List<ChatChannelEntity> oListTemp = ChatChannelHelper.GetChatChannels(RenderMode, IsGlobal, UserID);

            foreach (ChatChannelEntity o in oListTemp)
            {
                bool displayItem = true;

                // An unset or unrecognized search type matches no case, so displayItem stays true
                // and every channel is listed unfiltered.
                switch (SearchType.ToUpperInvariant())
                {
                    case "NAME":
                        // Each text comparison lowercases the criteria before the invariant
                        // contains check, so the match is meant to ignore case.
                        displayItem = o.ChatChannelName.ContainsInvariant(SearchCriteria.ToLowerInvariant());
                        break;
                    case "STARTEDBY":
                        displayItem = o.StartedBy.ContainsInvariant(SearchCriteria.ToLowerInvariant());
                        break;
                    case "DATECREATED":
                        // Dates are matched against the user's local time rendered as text, so a
                        // search like "3/14" hits only when it appears in that string form.
                        displayItem = HelperClasses.UserHelper.ManagementUser.TimeZone.ConvertFromUtc(o.DateCreatedUTC).ToString().ContainsInvariant(SearchCriteria.ToLowerInvariant());
                        break;
                    case "DATEMODIFIED":
                        displayItem = HelperClasses.UserHelper.ManagementUser.TimeZone.ConvertFromUtc(o.DateModifiedUTC).ToString().ContainsInvariant(SearchCriteria.ToLowerInvariant());
                        break;
                    case "ENABLEDTEXT":
                        // A channel matches when its shown localized Yes or No text contains the
                        // criteria; like the text below, inactive channels count as No.
                        displayItem = ((!o.IsInactive && o.IsEnabled && GlobalStrings.Yes.ContainsInvariant(SearchCriteria.ToUpperInvariant())) || ((o.IsInactive || !o.IsEnabled) && GlobalStrings.No.ContainsInvariant(SearchCriteria.ToUpperInvariant())));
                        break;
                }

                if (displayItem == true)
                {
                    ChatChannelGridItem oResult = new ChatChannelGridItem();
                    oResult.Key = o.ChatChannelID;
                    oResult.Name = o.ChatChannelName;
                    // A channel with no starter shows the localized Unknown text instead of a
                    // blank cell.
                    oResult.StartedBy = String.IsNullOrEmpty(o.StartedBy) ? GlobalStrings.Unknown : o.StartedBy;
                    // The participant count is the number of agents currently tracked in this
                    // channel, so it reflects live state rather than stored data.
                    oResult.Participants = BridaNix.HelperClasses.Tracking.AgentTrackingItemList.GetCurrent(BridaNix.HelperClasses.Tracking.AgentTrackingItemList.SearchType.Inner, o.ChatChannelID).Count;
                    oResult.DateCreatedUTC = o.DateCreatedUTC;
                    oResult.DateModifiedUTC = o.DateModifiedUTC;
                    // DateDeletedUTC is filled from the date the channel went inactive, so the Date
                    // Ended column in inactive mode shows when the channel ended.
                    oResult.DateDeletedUTC = o.DateInactiveUTC ?? o.DateModifiedUTC;
                    // A channel counts as off, showing No and the closed icon, when it is either
                    // inactive or disabled; it shows Yes only when active and enabled.
                    oResult.EnabledText = o.IsInactive || !o.IsEnabled ? GlobalStrings.No : GlobalStrings.Yes;
                    oResult.ImageUrl = o.IsInactive || !o.IsEnabled ? "ClosedStatus.gif" : "OpenStatus.gif";
                    oList.Add(oResult);
                }
            }
            return oList;
        }
        /// <summary>
        /// Helper method to tell if a channel is available.  Available means not deleted, inactive, and is enabled.
        /// </summary>
        /// <param name="channel"></param>
        /// <returns>Whether the channel is available.</returns>
        public bool IsAvailable(ChatChannelEntity channel)
        {
            bool result = false;
            // All three conditions must hold; any deleted, inactive or disabled channel is
            // unavailable.
            if (!channel.IsDeleted && !channel.IsInactive && channel.IsEnabled)
                result = true;
            return result;
        }
        /// <summary>
        /// Private struct holding the property names that the grid columns bind to by string, so
        /// renaming a property breaks the matching column.
        /// </summary>
        private struct ChatChannelGridItem
        {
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
    }
}
