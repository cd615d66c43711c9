using System;
using System.Collections.Generic;
using System.Linq;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.WhosOn.Controls
{
    /// <summary>
    /// Custom variables control to display on the lower grid
    /// </summary>
    public partial class WhosOnCustomVariables : System.Web.UI.UserControl
    {
        /// <summary>
        /// Page load handler
        /// </summary>
        /// <param name="sender">Object sending event</param>
        /// <param name="e">Event arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Set up the custom variable data
        /// </summary>
        /// <param name="visitor">Visitor to get variables for</param>
        public void Setup(WhosOnVisitorEntity visitor)
        {
            // Marks the grid as static, since it shows one visitor's values bound once here.
            HyperGrid1.IsStaticGrid = true;

            // Create Columns
            HyperGrid1.AddColumn(new HGDataColumn("Key", GlobalStrings.Name)).DashOnEmpty = true;
            HyperGrid1.AddColumn(new HGDataColumn("Value", GlobalStrings.Value)).DashOnEmpty = true;
            HyperGrid1.AddColumn(new HGDataColumn("PageURLName", GlobalStrings.SetOn));
            HyperGrid1.LastColumn.InsertWBRs = false; // WBR breaks up long strings and it looks weird.  Will break wrapping the same way the tooltip does.
            HyperGrid1.LastColumn.DashOnEmpty = true;
            // The stored time is UTC; the column converts it to the management user's time zone
            // for display.
            var hDataColumn = (new HGDateTimeColumn("SetAtUTC", GlobalStrings.SetAt));
            hDataColumn.DashOnEmpty = true;
            hDataColumn.TimeZone = UserHelper.ManagementUser.TimeZone;
            // "{0:T}" shows only the long time pattern, with no date, so a value set on an earlier
            // day shows just its time.
            hDataColumn.DataFormatString = "{0:T}";
            HyperGrid1.AddColumn(hDataColumn);

            // Sorting by key gives a stable alphabetical order, since the grid is static and
            // offers no sorting of its own.
            IOrderedEnumerable<WhosOnCustomValueEntity> entities = WhosOnCustomValueEntity.GetByWhosOnVisitorID(visitor.WhosOnVisitorID).OrderBy(p => p.CustomKey);

            var grid = new List<CustomVariableGridItem>();
            foreach (var entity in entities)
            {
                grid.Add(new CustomVariableGridItem
            {
                    Key = entity.CustomKey,
                    Value = entity.CustomValue,
                    PageURLName = UserTrackingItemList.GetPageContent(entity.PageURL, entity.PageTitle),
                    SetAtUTC = entity.DateSetUTC,
            });
            }

            // The grid binds to the column names given above, so the property names of the item
            // struct must stay in step with them.
            HyperGrid1.QuickBind(grid.ToArray());
        }

        /// <summary>
        /// Structure used to hold custom variable data grid items
        /// </summary>
        public struct CustomVariableGridItem
        {
            /// <summary>
            /// Key property
            /// </summary>
            public string Key { get; set; }

            /// <summary>
            /// Value property
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// String name of the url and title of the page where it was set
            /// </summary>
            public string PageURLName { get; set; }

            /// <summary>
            /// Time the variable was set at
            /// </summary>
            public DateTime SetAtUTC { get; set; }
        }
    }
}
