/*
 * Shows one visitor's page history in a static grid with page, visit time, duration and hits.
 * Setup adds the columns, sorts the history oldest first and fills a DataTable that is bound to
 * the grid. When global settings are used, the history may be cut in one of two ways. Without
 * truncating, only the last DB_WhosOnlineTotalPageLimit pages are kept. With truncating, the first
 * and last configured numbers of pages are kept around a row that counts the hidden pages. The
 * allItemsAdded flag tells the final loop whether either cut has already filled the table, and if
 * not, every page is added.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.WhosOnControls
{
    public partial class WhosOnPageHistory : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Columns are added here in code, so the grid has none until Setup is called.
        /// </summary>
        public void Setup(UserTrackingItem user, bool useGlobalSettings)
        {
            HyperGrid1.IsStaticGrid = true;
            HyperGrid1.AddColumn(new HGDataColumn("URL", GlobalStrings.Page));
            HyperGrid1.LastColumn.InsertWBRs = false;
            HyperGrid1.LastColumn.DashOnEmpty = true;

            // Visit times are shown in the management user's time zone using the long time pattern
            // "{0:T}".
            HyperGrid1.AddColumn(new HGDateTimeColumn("VisitedAtUTC", GlobalStrings.VisitedAt) { DashOnEmpty = true, TimeZone = UserHelper.ManagementUser.TimeZone, DataFormatString = "{0:T}" } );
            HyperGrid1.AddColumn(new HGTimeSpanColumn("Duration", GlobalStrings.Duration, HGTimeSpanColumn.Resolutions.Minutes));
            HyperGrid1.AddColumn(new HGNumberColumn("Hits", GlobalStrings.Hits));
            HyperGrid1.LastColumn.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center;
            HyperGrid1.LastColumn.DashOnEmpty = true;

            // Oldest first, so "first" and "last" below mean earliest and latest visits.
            var sortedHistory = user.UserPageHistory.OrderBy(p => p.VisitedAtUTC);
            var history = new List<BridaNix.HelperClasses.Tracking.PageHistory>(sortedHistory.ToArray());
            DataTable dt = new DataTable();
            dt.Columns.Add("URL", typeof(string));
            dt.Columns.Add("VisitedAtUTC", typeof(DateTime));
            dt.Columns.Add("Duration", typeof(TimeSpan));
            dt.Columns.Add("Hits", typeof(int));

            // Stays true unless a cut below fills the table itself, in which case the full-history
            // loop at the end is skipped.
            bool allItemsAdded = true;
            if (useGlobalSettings)
            {
                int totalPageLimit = Global.Settings.DB_WhosOnlineTotalPageLimit;
                if (!Global.Settings.DB_WhosOnlineHistoryEnableTruncating) //No truncating, limit total items by the provided number
                {
                    // With 30 pages and a limit of 20, startingCount is 10 and rows 10 to 29 are
                    // shown, the latest 20. At or under the limit, the full history is shown
                    // instead.
                    if (history.Count > totalPageLimit) //Just show the last x rows
                    {
                        allItemsAdded = false;
                        int startingCount = history.Count - totalPageLimit;

                        for (int i = startingCount; i < history.Count; i++)
                        {
                            DataRow dr = dt.NewRow();
                            dr["URL"] = UserTrackingItemList.GetPageContent(history[i].URL, history[i].PageTitle);
                            dr["VisitedAtUTC"] = history[i].VisitedAtUTC;
                            dr["Duration"] = history[i].Duration;
                            dr["Hits"] = history[i].Hits;

                            dt.Rows.Add(dr);
                        }
                    }
                }
                else //Only show X first and last number of items
                {
                    int firstXPagesToView = Global.Settings.DB_WhosOnlineFirstXPagesToView;
                    int lastXPagesToView = Global.Settings.DB_WhosOnlineLastXPagesToView;
                    int totalToDisplay = firstXPagesToView + lastXPagesToView;

                    // The cut applies only when the first and last counts fit within the total
                    // limit and are fewer than the history; otherwise the full history is shown.
                    // For example, first 3, last 2, 10 pages and a limit of 20 give totalHidden 5.
                    if (totalToDisplay <= totalPageLimit && totalToDisplay < history.Count)
                    {
                        int totalHidden = history.Count - totalToDisplay;
                        allItemsAdded = false;

                        for (int i = 0; i < firstXPagesToView; i++)
                        {
                            DataRow dr = dt.NewRow();
                            dr["URL"] = UserTrackingItemList.GetPageContent(history[i].URL, history[i].PageTitle);
                            dr["VisitedAtUTC"] = history[i].VisitedAtUTC;
                            dr["Duration"] = history[i].Duration;
                            dr["Hits"] = history[i].Hits;

                            dt.Rows.Add(dr);
                        }


                        // Placeholder row whose URL cell holds the hidden count, such as "(5
                        // ...)". Its other cells get minimum or zero values so each typed column
                        // still has a value.
                        DataRow hiddenDr = dt.NewRow();
                        hiddenDr["URL"] = "(" + totalHidden + " " + GlobalStrings.OtherItems + ")";
                        hiddenDr["VisitedAtUTC"] = DateTime.MinValue;
                        hiddenDr["Duration"] = TimeSpan.Zero;
                        hiddenDr["Hits"] = 0;
                        dt.Rows.Add(hiddenDr);

                        // Skips the hidden pages: in the example above i runs from 3 + 5 = 8 to 9,
                        // adding the last 2 pages.
                        for (int i = firstXPagesToView + totalHidden; i < history.Count; i++)
                        {
                            DataRow dr = dt.NewRow();
                            dr["URL"] = UserTrackingItemList.GetPageContent(history[i].URL, history[i].PageTitle);
                            dr["VisitedAtUTC"] = history[i].VisitedAtUTC;
                            dr["Duration"] = history[i].Duration;
                            dr["Hits"] = history[i].Hits;

                            dt.Rows.Add(dr);
                        }
                    }
                }
            }
            
            // Reached when no settings were used or no cut applied, and adds every page in visit
            // order.
            if (allItemsAdded)
            {
                foreach (var hist in history)
                {
                    DataRow dr = dt.NewRow();
                    dr["URL"] = UserTrackingItemList.GetPageContent(hist.URL, hist.PageTitle);
                    dr["VisitedAtUTC"] = hist.VisitedAtUTC;
                    dr["Duration"] = hist.Duration;
                    dr["Hits"] = hist.Hits;

                    dt.Rows.Add(dr);
                }
            }


            HyperGrid1.DataSource = dt;
            HyperGrid1.DataBind();            
        }
    }
}
