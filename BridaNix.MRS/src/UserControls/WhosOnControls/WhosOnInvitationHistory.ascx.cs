/*
 * Shows the invitation history of one tracked visitor as a grid. Setup defines the columns and
 * copies each history entry into a HistoryGridItem, whose property names match the columns' data
 * fields. It then binds the items in time order. The grid stays empty until Setup is called,
 * because Page_Load does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;
namespace BridaNix.MRS.UserControls.WhosOnControls
{
    /// <summary>
    /// WhosOnInvitationHistory.
    /// </summary>
    public class WhosOnInvitationHistory : System.Web.UI.UserControl
    {
        protected HyperGrid HyperGrid1;

        /// <summary>
        /// Page_Load.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Setups the control with a specified User Tracking Item.
        /// </summary>
        /// <param name="user">The user</param>
        public void Setup(UserTrackingItem user)
        {
            HyperGrid1.IsStaticGrid = true;

            // The columns are added in display order. Each data field string must name a
            // HistoryGridItem property.
            HyperGrid1.AddColumn(new HGDataColumn("ActionString", GlobalStrings.Action)).DashOnEmpty = true;
            HyperGrid1.AddColumn(new HGDataColumn("PageURLName", GlobalStrings.Page));
            // LastColumn is the Page column just added, so these two settings apply only to it.
            HyperGrid1.LastColumn.InsertWBRs = false;
            HyperGrid1.LastColumn.DashOnEmpty = true;
            HyperGrid1.AddColumn(new HGDataColumn("ActingAgent", GlobalStrings.AgentPerformingAction)).DashOnEmpty = true;
            HyperGrid1.AddColumn(new HGDataColumn("ActingGroup", GlobalStrings.ActingGroup)).DashOnEmpty = true;
            HyperGrid1.AddColumn(new HGDataColumn("ActingDepartment", GlobalStrings.ActingDepartment)).DashOnEmpty = true;
            HyperGrid1.AddColumn(new HGDataColumn("UsersName", GlobalStrings.UsersName)).DashOnEmpty = true;
            HyperGrid1.AddColumn(new HGDataColumn("UsersEmail", GlobalStrings.UsersEmail)).DashOnEmpty = true;
            
            HGDateTimeColumn occurredColumn = new HGDateTimeColumn("OccurredAtUTC", GlobalStrings.OccurredAt);
            occurredColumn.DashOnEmpty = true;
            // Times are shown in the management user's time zone. The "{0:T}" format shows the
            // time of day only, with no date.
            occurredColumn.TimeZone = UserHelper.ManagementUser.TimeZone;
            occurredColumn.DataFormatString = "{0:T}";
            HyperGrid1.AddColumn(occurredColumn);

            List<HistoryGridItem> data = new List<HistoryGridItem>();
            foreach (InvitationHistory h in user.UserInvitationHistory)
            {
                // A group or department ID of 0 shows GlobalStrings.Events in place of a name. The
                // page column combines the URL and the page title through GetPageContent.
                data.Add(new HistoryGridItem()
                {
                    ActionString = h.ActionString,
                    PageURLName =  UserTrackingItemList.GetPageContent(h.PageURL, h.PageTitle),
                    ActingAgent = h.ActingAgent,
                    ActingGroup = h.ActingGroupID == 0 ? GlobalStrings.Events : h.ActingGroup,
                    ActingDepartment = h.ActingDepartmentID == 0 ? GlobalStrings.Events : h.ActingDepartment,
                    UsersEmail = h.UsersEmail,
                    UsersName = h.UsersName,
                    OccurredAtUTC = h.OccurredAtUTC
                });
            }
            // The rows are sorted oldest first by UTC time. OrderBy is stable, so entries with
            // equal times keep the order of the history list.
            IEnumerable<HistoryGridItem> sortedData = data.OrderBy(p => p.OccurredAtUTC);
            HyperGrid1.QuickBind<HistoryGridItem>(sortedData.ToArray());
        }

        /// <summary>
        /// HistoryGridItem: Grid item for History
        /// </summary>
        public struct HistoryGridItem
        {
            /// <summary>
            /// Each property name is the data field of one grid column, for example
            /// "OccurredAtUTC", so renaming a property breaks that column.
            /// </summary>
            public string ActionString { get; set; }
            public string PageURLName { get; set; }
            public string ActingAgent { get; set; }
            public string ActingGroup { get; set; }
            public string ActingDepartment { get; set; }
            public string UsersName { get; set; }
            public string UsersEmail { get; set; }
            public DateTime OccurredAtUTC { get; set; }
        }
    }
}
