/*
 * Edits the RSS area settings stored in GlobalVariables and manages the order and deletion of the
 * configured RSS feeds. On first load, the stored settings are copied into the form controls and
 * the feed grid is built. The feed order lives in ViewState through CurrentRows. Move events swap
 * neighbours in that list and redraw the grid. Only UpdateSortOrders, called from refresh, save
 * and delete, writes positions to the database, and it then clears the list so the next read
 * reloads from the database. Saving checks every numeric range before anything is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using EvbeDex.MasterPages.V5;

namespace BridaNix.MRS.Settings
{
    public partial class frmRssSettings : CustomPage
    {
        /// <summary>
        /// The grid move events and the refresh click are subscribed on every request, including
        /// the postbacks that raise them, before base.OnInit runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            hgFeeds.OnMoveItemUp += new HyperGrid.MoveItemUp(hgFeeds_OnMoveItemUp);
            hgFeeds.OnMoveItemDown += new HyperGrid.MoveItemDown(hgFeeds_OnMoveItemDown);
            RefreshButton.Click += RefreshButton_Click;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.RssFeeds;

            RSSTabStrip.Options.TabChanged = "TabChanged";

            // The grid's context menu is tied to the Edit and Delete menu items on every load, not
            // only on the first one.
            contextMenu.CreateContext(hgFeeds, btnEdit, btnDelete);

            // Load the settings from the database
            if (!IsPostBack)
            {
                // The options are added in a fixed order, left then right. btnSave_Click relies on
                // that order, mapping index 0 to "left" and any other index to "right".
                ddlDisplayLocation.Items.Clear();
                ddlDisplayLocation.Items.Add(GlobalStrings.Left, "left");
                ddlDisplayLocation.Items.Add(GlobalStrings.Right, "right");
                ddlDisplayLocation.SelectedIndex = 0;
                try
                {
                    ChkEnableRSS.Checked = GlobalVariables.EnableRSSFeeds.Value;
                    ChkEnableMaxFeeds.Text = GlobalVariables.MaxFeedsRss.Value.ToString();
                    txtRssTitle.Text = GlobalVariables.RssAreaTitle.Value;
                    ChkEnableMaxTitleChars.Text = GlobalVariables.RSSFeedMaxTitleChars.Value.ToString();
                    ChkEnableMaxDescriptionChars.Text = GlobalVariables.RSSFeedMaxDescriptionChars.Value.ToString();
                    ddlDisplayLocation.SelectedValue = GlobalVariables.RssDisplayLocation.Value;
                    fdRefreshRate.Text = GlobalVariables.RSSFeedItemRefreshRate.Value.ToString();

                    GenerateGrid();
                }
                catch (Exception ex)
                { 
                    // When any setting fails to load, the Save item is hidden so the partly filled
                    // form is not offered for saving.
                    ProblemHandler.ReportProblem(ex, "Failed to load global settings", true);
                    ResultFailure = GlobalStrings.FailedToLoad;
                    btnSave.Visible = false;
                }
            }
        }

        protected void hgFeeds_OnMoveItemUp(object ID)
        {
            // The grid passes the row key as an object. A value that does not parse leaves id at
            // 0, and the move then changes nothing unless a feed has ID 0.
            var id = 0;
            int.TryParse(ID.ToString(), out id);
            MoveItemInList(MoveType.MoveUp, id);
            GenerateGrid();
        }

        protected void hgFeeds_OnMoveItemDown(object ID)
        {
            var id = 0;
            int.TryParse(ID.ToString(), out id);
            MoveItemInList(MoveType.MoveDown, id);
            GenerateGrid();
        }
        protected void hgFeeds_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        #region Yeahhh. Borrow this from frmSorting

        /// <summary>
        /// Holds the feeds in on-screen order, kept in ViewState under "CurrentColumns" between
        /// postbacks. A null or empty stored list triggers a reload from the database sorted by
        /// SortOrder, and the result is stored back. Setting this to null therefore makes the next
        /// read reflect the database. With no feeds, the database is queried on every read.
        /// </summary>
        public List<RssFeedEntity> CurrentRows
        {
            get
            {
                var current = ViewState["CurrentColumns"];
                var returnColumns = new List<RssFeedEntity>();
                if (current != null)
                {
                    returnColumns = (List<RssFeedEntity>)current;
                }
                if (returnColumns.Count > 0)
                {
                    return returnColumns;
                }
                returnColumns = new List<RssFeedEntity>(RssFeedEntity.GetAll().OrderBy(p => p.SortOrder));
                ViewState["CurrentColumns"] = returnColumns;
                return returnColumns;
            }
            set
            {
                ViewState["CurrentColumns"] = value;
            }
        }

        /// <summary>
        /// Swaps the feed with the given ID and its neighbour, reading from CurrentRows and writing
        /// into a copy, then stores the copy. For example, with rows [A,B,C], MoveUp on C (index 2)
        /// gives [A,C,B]. MoveUp on A, MoveDown on C, or an ID that is not found (index -1) leaves
        /// the order unchanged. Only ViewState changes here; UpdateSortOrders writes the database
        /// later.
        /// </summary>
        public void MoveItemInList(MoveType type, int id)
        {
            var returnList = new List<RssFeedEntity>(CurrentRows);
            var index = returnList.FindIndex(p => p.RssFeedID == id);
            RssFeedEntity temp;
            switch (type)
            {
                case MoveType.MoveUp:
                    if (index > 0)
                    {
                        temp = CurrentRows[index - 1];
                        returnList[index - 1] = CurrentRows[index];
                        returnList[index] = temp;
                    }
                    break;
                case MoveType.MoveDown:
                    if (index >= 0 && index < CurrentRows.Count - 1)
                    {
                        temp = CurrentRows[index + 1];
                        returnList[index + 1] = CurrentRows[index];
                        returnList[index] = temp;
                    }
                    break;
            }
            CurrentRows = returnList;
        }
        public enum MoveType 
        {
            MoveUp,
            MoveDown
        }

        public string VPath
        {
            get { return EvbeDex.Web.WebPath.VirtualAppPath; }
        }

        #endregion

        #region Feeds Menu
        /// <summary>
        /// Rebuilds the columns on each call and binds CurrentRows. Column 0 is the edit link,
        /// which double-click also uses. The move column is given RefreshButton's client ID as its
        /// target, and the feeds tab counter is set to the row count.
        /// </summary>
        private void GenerateGrid()
        {
            var hcs = hgFeeds;
            hcs.Columns = new List<EvbeDex.HyperControls.HGDataColumn>
                                               {
                                                   new HGUrlColumn("RssFeedID", "javascript:SpawnEditWindow('{0}');"),
                                                   new HGCheckBoxColumn("RssFeedID"),
                                                   new HGSortColumn("RssFeedID", GlobalStrings.Move)
                                                       {
                                                           UpImageUrl =
                                                               EvbeDex.Web.WebPath.VirtualSkinPath +
                                                               Page.Theme + "/" + "Images/Misc/Up.gif",
                                                           DownImageUrl =
                                                               EvbeDex.Web.WebPath.VirtualSkinPath +
                                                               Page.Theme + "/" + "Images/Misc/Down.gif",
                                                           TargetClientID = RefreshButton.ClientID,
                                                           DashOnEmpty = true
                                                       },
                                                   new HGDataColumn("Name", GlobalStrings.Name),
                                                   new HGDataColumn("URL", GlobalStrings.URL)
                                               };
            hgFeeds.DoubleClickUrlColumn = (HGUrlColumn)hgFeeds.Columns[0];
            FeedsTab.Count = CurrentRows.Count;
            hgFeeds.QuickBind(CurrentRows);
        }

        #endregion


        #region Save

        protected void btnSave_Click(object sender, EventArgs e)
        {
            var maxFeeds = Convert.ToInt32(ChkEnableMaxFeeds.Text.Trim());
            var maxTitleChars = Convert.ToInt32(ChkEnableMaxTitleChars.Text.Trim());
            var charDesChars = Convert.ToInt32(ChkEnableMaxDescriptionChars.Text.Trim());
            var refreshRate = Convert.ToInt32(fdRefreshRate.Text.Trim());
            //Validate the input on the server first..
            if (maxFeeds < 1 || maxFeeds > 15)
            {
                ResultFailure =
                    BridaNix.Data.Strings.Settings.frmRssSettings.ErrorMaxFeeds;
            }
            if (maxTitleChars < 1 || maxTitleChars > 200)
            {
                ResultFailure =
                      BridaNix.Data.Strings.Settings.frmRssSettings.ErrorMaxTitleChars;
            }
            if (charDesChars < 1 || charDesChars > 600)
            {
                ResultFailure =
                      BridaNix.Data.Strings.Settings.frmRssSettings.ErrorMaxDescChars;
            }
            if (refreshRate < 1 || refreshRate > 120)
            {
                ResultFailure = 
                      BridaNix.Data.Strings.Settings.frmRssSettings.ErrorMaxRefreshRate;
            }
            // Each out-of-range value overwrites ResultFailure, so only the last failing check's
            // message is shown. For example, maxFeeds 20 and refreshRate 0 together show only the
            // refresh-rate error. The allowed ranges are feeds 1–15, title 1–200, description
            // 1–600 and refresh rate 1–120.
            if (!string.IsNullOrEmpty(ResultFailure))
            {
                return;
            }

            // Save the settings into the database
            try
            {
                // All values are assigned to GlobalVariables and then written together by
                // Settings.Save. Feed sort orders are persisted afterwards, so if Save throws, the
                // order is not stored either.
                BridaNix.Data.GlobalVariables.EnableRSSFeeds.Value = ChkEnableRSS.Checked;
                BridaNix.Data.GlobalVariables.MaxFeedsRss.Value = maxFeeds;
                BridaNix.Data.GlobalVariables.RSSFeedMaxTitleChars.Value = maxTitleChars;
                BridaNix.Data.GlobalVariables.RSSFeedMaxDescriptionChars.Value = charDesChars;
                BridaNix.Data.GlobalVariables.RssDisplayLocation.Value = ddlDisplayLocation.SelectedIndex == 0 ? "left": "right";
                BridaNix.Data.GlobalVariables.RSSFeedItemRefreshRate.Value = refreshRate;
                BridaNix.Data.GlobalVariables.RssAreaTitle.Value = txtRssTitle.Text.Trim();
                
                BridaNix.MRS.HelperClasses.GlobalSettings.Settings.Save();
                UpdateSortOrders();
                ResultSuccess = GlobalStrings.SettingsSaved;
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to save global settings", true);
                ResultFailure = GlobalStrings.FailedToSave;
            }
            // Runs after both success and failure. After a successful save, UpdateSortOrders has
            // nulled CurrentRows, so the grid is rebuilt from the database.
            GenerateGrid();
        }
        #endregion

        #region Gridview Events
        /// <summary>
        /// Persists the current ViewState order, then redraws the grid from the database.
        /// </summary>
        private void RefreshButton_Click(object sender, EventArgs e)
        {
            UpdateSortOrders();
            GenerateGrid();
        }
        #endregion
        /// <summary>
        /// Writes each feed's zero-based position in CurrentRows as its sort order; for example,
        /// [C,A,B] gives C=0, A=1 and B=2. dbConn starts null and is passed by reference to every
        /// UpdateSortOrder call so the calls can share a connection, which is closed and disposed
        /// here if one was set. Clearing CurrentRows afterwards forces the next read to reload from
        /// the database.
        /// </summary>
        public void UpdateSortOrders()
        {
            System.Data.IDbConnection dbConn = null;
            for (var x = 0; x < CurrentRows.Count; x++)
            {
                BridaNix.Data.RssFeedEntity.UpdateSortOrder(ref dbConn, CurrentRows[x].RssFeedID, x);
            }
            if (dbConn != null)
            {
                dbConn.Close();
                dbConn.Dispose();
            }
            CurrentRows = null;
        }
        #region Menu Events

        /// <summary>
        /// For each checked feed, deletes the record and then its file under App_Data\RssFeedData,
        /// named from the feed name, a dash, the URL's hash code and ".xml". Any exception for one
        /// feed is swallowed and the loop moves on. Because the record is deleted first, a failure
        /// there leaves the file in place.
        /// </summary>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // Delete the selected rows
            foreach (var x in hgFeeds.CheckedRowIntegers)
            {
                try
                {
                    var theFeed = RssFeedEntity.GetByRssFeedID(x);
                    var fileToDelete = EvbeDex.Web.WebPath.PhysicalAppPath + 
                        @"App_Data\RssFeedData\" + theFeed.Name + "-"+ theFeed.URL.GetHashCode() + ".xml";
                    theFeed.Delete();
                    File.Delete(fileToDelete);
                }
                catch
                {
                }
            }
            // Renumbers the remaining sort orders and reloads the grid after the deletions.
            UpdateSortOrders();
            GenerateGrid();
        }

        #endregion
    }
}
