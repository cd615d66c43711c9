/*
 * Sysadmins use this page to moderate knowledge base ratings per user. A grid lists users either
 * included in or excluded from ratings, and the admin can flip the exclusion flag on checked
 * users. Every article those users rated is then recalculated. Grid mode and sort live in a
 * KBRatingMetaData instance obtained through GetLocalInstance and persisted with Save. Each
 * handler updates it and then rebuilds the grid through GenerateGrid, and svcLocalGrid.GetData
 * serves further rows under the hidden-field session key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Dynamic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BridaNix.Business;
using BridaNix.Connector;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Report;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Services;
using BridaNix.Ticket;
using EvbeDex.Events;
using EvbeDex.HyperControls;
using EvbeDex.MasterPages.V5;
using EvbeDex.Web;
using EvbeDex.Web.WebControls;
using BridaNix.HelperClasses.Interface;

namespace BridaNix.MRS.KnowledgeBase
{
    public class frmKBRatings : CustomPage
    {
        protected HyperTabStrip TabStrip;
        protected HyperTabItem tabIncluded;
        protected HyperTabItem tabExcluded;
        protected MenuContext contextMenu;
        protected MenuBar menuKBRatings;
        protected MenuItem menuActions;
        protected MenuItem btnSelectAll;
        protected MenuItem btnInclude;
        protected MenuItem btnExclude;
        protected UpdatePanel upKBRatings;
        protected SuperHyperGrid hgRatings;
        protected LinkButton lnkRefresh;
        protected LinkButton lnkIncluded;
        protected LinkButton lnkExcluded;
        protected HiddenField SessionKey;


        /// <summary>
        /// Handlers and the grid's range-to-IDs callback are attached before base.OnInit, so they
        /// are in place before postback events are raised.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // Menu
            menuKBRatings.Clicked += menuKbRatings_Clicked;
            // Button
            lnkRefresh.Click += lnkRefresh_Click;
            // Button
            lnkIncluded.Click += lnkIncluded_Click;
            // Button
            lnkExcluded.Click += lnkExcluded_Click;
            hgRatings.SortChanged += hgRatings_SortChanged;
            hgRatings.GetUidsFunc = GetUidsFunc;
            base.OnInit(e);
        }

        /// <summary>
        /// Resets the saved ratings state to the Included list and also switches the shared article
        /// metadata into Rating mode.
        /// </summary>
        private void SetupMetaData(KBRatingMetaData mmd)
        {
            mmd.Reset();
            Title = GlobalStrings.RatingModeration;
            mmd.Mode = KBRatingMetaData.GridType.Included;
            mmd.Save(mmd);
            KbArticlesMetaData kbamd = KbArticlesMetaData.GetLocalInstance();
            kbamd.Mode = KbArticlesMetaData.Modes.Rating;
            kbamd.Save(kbamd);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so users who are not sysadmins never
            // reach the grid setup below.
            if (!UserHelper.ManagementUser.IsSysAdmin)
            {
                Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
            }

            hgRatings.UseAutoSelect = true;
            ((Inner)Master).RegisterSuperHyperGridService();
            TabStrip.Options.TabChanged = "TabChanged";

            KBRatingMetaData mmd = KBRatingMetaData.GetLocalInstance();
            // Defaults are applied only on the first request; postbacks keep the mode and sort
            // already saved.
            if (!IsPostBack)
            {
                SetupMetaData(mmd);
                GenerateGrid(false, mmd);
            }
            // The context menu is rebuilt on every request and sends its clicks to the same
            // handler as the menu bar.
            contextMenu.CreateContext(hgRatings, menuKbRatings_Clicked, menuKBRatings);
        }

        protected void lnkRefresh_Click(object sender, EventArgs e)
        {
            GenerateGrid(true, KBRatingMetaData.GetLocalInstance());
        }

        /// <summary>
        /// The two tab links persist the chosen list mode and rebuild the grid, clearing any
        /// checked rows.
        /// </summary>
        private void lnkIncluded_Click(object sender, EventArgs e)
        {
            KBRatingMetaData mmd = KBRatingMetaData.GetLocalInstance();
            mmd.Mode = KBRatingMetaData.GridType.Included;
            mmd.Save(mmd);
            GenerateGrid(true, mmd);
        }

        private void lnkExcluded_Click(object sender, EventArgs e)
        {
            KBRatingMetaData mmd = KBRatingMetaData.GetLocalInstance();
            mmd.Mode = KBRatingMetaData.GridType.Excluded;
            mmd.Save(mmd);
            GenerateGrid(true, mmd);
        }

        protected void menuKbRatings_Clicked(object sender, MenuClickedEventArgs args)
        {
            // The command is lowercased, so sort values match the lowercase sort keys registered
            // on the columns.
            var cmd = args.ClickedItem.Value.ToLowerInvariant();
            KBRatingMetaData mmd;
            if (cmd.StartsWithInvariant("sort_"))
            {
                mmd = KBRatingMetaData.GetLocalInstance();
                // For example "sort_username" leaves "username" as the sort field. The grid is
                // built from the in-memory object, so saving afterwards is enough.
                mmd.SortField = cmd.Substring(5, cmd.Length - 5);
                GenerateGrid(true, mmd);
                mmd.Save(mmd);
                return;
            }

            if (cmd.StartsWithInvariant("sortorder_"))
            {
                mmd = KBRatingMetaData.GetLocalInstance();
                mmd.SortOrder = cmd.Substring(10, cmd.Length - 10);
                GenerateGrid(true, mmd);
                mmd.Save(mmd);
                return;
            }

            // Runs CommentProcessItem once for each checked user ID, passing the command as the
            // action. A false result from Process reports a failure message.
            EntityBatchProcess<int, string> comment = new EntityBatchProcess<int, string>(hgRatings.CheckedRowIntegers);
            comment.OnProcessItem += CommentProcessItem;
            if (!comment.Process(cmd))
                ResultFailure = GlobalStrings.CannotBlockInternalMulti;

            // Include with nothing checked only shows an alert. Exclude with nothing checked
            // simply runs the loop below over no users.
            if ((hgRatings.CheckedRowIntegers.Count == 0) && cmd.EqualsInvariant("include"))
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "NoItemsPopup", "ShowAlertWindow('" + GlobalStrings.NoItemSelected + "');", true);
            else if (cmd.EqualsInvariant("include") || cmd.EqualsInvariant("exclude"))
            {
                // The excluded list is read after the batch has saved the new flags, so each
                // recalculation already reflects this change.
                List<int> excludedUsers = UserEntity.GetAllExcludedForRatings();
                foreach (int userId in hgRatings.CheckedRowIntegers)
                {
                    foreach (KbArticleRatingEntity article in KbArticleRatingEntityBase.GetByUserID(userId, null))
                    {
                        KbArticleEntity kbart = KbArticleEntity.Cache.Get(article.KbArticleID);
                        if (kbart != null)
                        {
                            kbart.Recalculate(excludedUsers);
                            kbart.Save(UserHelper.ManagementUser.UserID);
                        }
                    }
                }
            }
            // Rebuilds with the current saved state and clears the checks whatever command ran.
            GenerateGrid(true, KBRatingMetaData.GetLocalInstance());
        }


        /// <summary>
        /// Include clears the exclusion flag and exclude sets it. Any other action changes nothing
        /// but still counts as success.
        /// </summary>
        protected bool CommentProcessItem(ref IDbConnection connection, int item, string action)
        {
            if (action.EqualsInvariant("include"))
                ChangeRatingStatus(ref connection, false, item);
            else if (action.EqualsInvariant("exclude"))
                ChangeRatingStatus(ref connection, true, item);
            return true;
        }
        /// <summary>
        /// Loads and saves the user on the batch's shared connection, then evicts a cache entry
        /// under a fixed key.
        /// </summary>
        public void ChangeRatingStatus(ref IDbConnection connection, bool exclude, int item)
        {
            UserEntity ue = UserEntity.Get(ref connection, item);
            ue.IsRatingsExcluded = exclude;
            ue.Save(ref connection);
            Cache.Remove("AC3912C0-ABB0-40FE-AF19-1FEA58F733A2");
        }


        // Sort grid.
        private void hgRatings_SortChanged(object sender, HyperGrid.SortChangedEventArgs args)
        {
            // A sort string such as "averagerating desc" gives field "averagerating" and order
            // "DESC". Any other ending gives "ASC".
            KBRatingMetaData mmd = KBRatingMetaData.GetLocalInstance();
            mmd.SortField = args.SortString.Split(' ')[0];
            mmd.SortOrder = args.SortString.EndsWithInvariant("desc") ? "DESC" : "ASC";
            mmd.Save(mmd);
            // Passing false keeps the rows the user has already checked.
            GenerateGrid(false, mmd);
        }

        /// <summary>
        /// The instance overload calls the static builder with isCallback false, so rows are always
        /// fetched and bound here.
        /// </summary>
        public void GenerateGrid(bool clearRows, KBRatingMetaData mmd)
        {
            // Clear checked rows
            if (clearRows)
                hgRatings.ClearInternalCheckedRows();
            hgRatings = GenerateGrid(hgRatings, false, sessionKey, mmd);
        }

        /// <summary>
        /// Fetches endRow minus startRow users from startRow, already sorted, with the excluded
        /// flag chosen by the mode. UserEntity.GetRange fills virtualCount with the total count.
        /// The returned page is then sorted again in memory with the same string through Dynamic
        /// LINQ. lastUpdate is the current UTC time in ticks.
        /// </summary>
        public static List<UserEntity> GetGridDataSource(string sessionKey, out int virtualCount, out long lastUpdate, int startRow, int endRow, KBRatingMetaData mmd)
        {
            lastUpdate = DateTime.UtcNow.Ticks;
            virtualCount = 0;
            List<UserEntity> rows = UserEntity.GetRange(startRow, endRow - startRow, (short)0, null, "", null, mmd.GetSortString(), ref virtualCount, false, false, mmd.Mode == KBRatingMetaData.GridType.Excluded);
            return rows.AsQueryable().OrderBy(mmd.GetSortString()).ToList();
        }

        /// <summary>
        /// Loads every user in the current mode and sort order. With all set it returns every ID.
        /// Otherwise it returns IDs from start through end inclusive. The result is empty if start
        /// is absent or end comes first, and it runs to the last row if end is absent.
        /// </summary>
        private List<string> GetUidsFunc(string start, string end, bool all)
        {
            int virtualCount;
            long lastUpdate;
            var r = GetGridDataSource(sessionKey, out virtualCount, out lastUpdate, 0, int.MaxValue, KBRatingMetaData.GetLocalInstance());

            if (all)
                return r.Select(p => p.UserID.ToString()).ToList();

            bool inRange = false;
            List<string> result = new List<string>();
            foreach (var item in r)
            {
                var uid = item.UserID.ToString();
                if (uid == start)
                    inRange = true;

                if (inRange)
                    result.Add(uid);

                if (uid == end)
                    break;
            }

            return result;
        }

        /// <summary>
        /// Shared by this page and, through its static signature, any caller holding a grid.
        /// Columns are recreated on every call: a checkbox keyed by UserID, display name, username,
        /// total ratings and a five-star average rating.
        /// </summary>
        public static SuperHyperGrid GenerateGrid(SuperHyperGrid superHyperGrid, bool isCallback, string sessionKey,
                                                  KBRatingMetaData mmd)
        {
            superHyperGrid.Columns = new List<HGDataColumn>();

            HGCheckBoxColumn ck = new HGCheckBoxColumn("UserID");
            superHyperGrid.Columns.Add(ck);

            HGDataColumn displayNameColumn = new HGDataColumn("DisplayName", GlobalStrings.DisplayName) { SortingEnabled = true };
            displayNameColumn.EnableSorting("displayname asc", "displayname desc");
            superHyperGrid.Columns.Add(displayNameColumn);

            HGDataColumn usernameColumn = new HGDataColumn("UserName", GlobalStrings.Username) {SortingEnabled = true};
            usernameColumn.EnableSorting("username asc", "username desc");
            superHyperGrid.Columns.Add(usernameColumn);

            var tr = new HGNumberColumn("TotalRatings", GlobalStrings.TotalRatings) { DashOnEmpty = true, SortingEnabled = true };
            tr.EnableSorting("totalratings asc", "totalratings desc");
                superHyperGrid.Columns.Add(tr);
                
            HGRatingColumn ar = new HGRatingColumn("AverageRating", GlobalStrings.AverageRating, 5)
                {
                    EmptyStarImageSrc = string.Format("{0}Images/Misc/empty-star_mgt.png", UserHelper.SelectedSkinVPath),
                    HalfStarImageSrc = string.Format("{0}Images/Misc/half_star_mgt.png", UserHelper.SelectedSkinVPath),
                    FullStarImageSrc = string.Format("{0}Images/Misc/full_star_mgt.png", UserHelper.SelectedSkinVPath),
                    SortingEnabled = true
                };
            ar.EnableSorting("averagerating asc", "averagerating desc");
            superHyperGrid.Columns.Add(ar);

            superHyperGrid.SessionKey = sessionKey;
            superHyperGrid.WebService = typeof(svcLocalGrid) + ".GetData";
            superHyperGrid.SortDownImg = string.Format("{0}Images/Misc/down.gif", UserHelper.SelectedSkinVPath);
            superHyperGrid.SortUpImg = string.Format("{0}Images/Misc/up.gif", UserHelper.SelectedSkinVPath);
            // For example field "username" with order "desc" gives "username desc".
            superHyperGrid.SortString = mmd.SortField + (mmd.SortOrder.EqualsInvariant("desc") ? " desc" : " asc");

            // On a callback only the start row is reset, and no rows are fetched or bound here.
            if (isCallback)
                superHyperGrid.StartRow = 0;
            else
            {
                // Requests a window from 50 rows before to 75 rows after the visible row. For
                // VisibleRow 20, start is -30 and is clamped to 0, end is 95, so 95 rows are asked
                // for.
                int start = superHyperGrid.VisibleRow - 50;
                int end = superHyperGrid.VisibleRow + 75;

                if (start < 0)
                    start = 0;

                int virtualCount;
                long lastUpdate;
                var rows = GetGridDataSource(sessionKey, out virtualCount, out lastUpdate, start, end, mmd);

                superHyperGrid.DataSource = rows;
                // The fetch timestamp becomes the grid's dirty key.
                superHyperGrid.dirtyKey = lastUpdate.ToString();
                superHyperGrid.WebServiceKey = "frmKBRatings";
                superHyperGrid.StartRow = start;
                superHyperGrid.TotalRows = virtualCount;
                superHyperGrid.DataBind();
            }
            return superHyperGrid;
        }

        /// <summary>
        /// A 32-digit hex GUID is created on first use and kept in the hidden field, so the same
        /// key survives postbacks.
        /// </summary>
        public string sessionKey
        {
            get
            {
                if (SessionKey.Value.IsNullOrEmpty())
                    SessionKey.Value = Guid.NewGuid().ToString("n");
                return SessionKey.Value;
            }
        }
    }
}
