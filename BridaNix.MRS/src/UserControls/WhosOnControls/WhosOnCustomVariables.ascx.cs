using System;
using System.Linq;
using System.Collections.Generic;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;
using System.Web.UI;

namespace BridaNix.MRS.UserControls.WhosOnControls
{
    /// <summary>
    /// Displays all custom variables for a user on the WhosOn page.
    /// </summary>
    public partial class WhosOnCustomVariables : UserControl
    {
        /// <summary>
        /// Stores user interface information for what needs to be output into the grid
        /// </summary>
        public struct CustomVariableGridItem
        {
            /// <summary>
            /// The custom variable's key
            /// </summary>
            public string Key { get; set; }

            /// <summary>
            /// The custom variable's value
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// The name of the page the custom variable was set on
            /// </summary>
            public string PageURLName { get; set; }

            /// <summary>
            /// The time, in UTC, that the variable was set at.
            /// </summary>
            public DateTime SetAtUTC { get; set; }
        }

        /// <summary>
        /// Runs when the page is loaded
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Setup the control
        /// </summary>
        public void Setup(UserTrackingItem user)
        {
            // All columns are defined here in code, and the grid is filled by QuickBind at the end
            // of this method.
            HyperGrid1.IsStaticGrid = true;

            // Name
            var cName = HyperGrid1.AddColumn(new HGDataColumn("Key", GlobalStrings.Name));
            cName.DashOnEmpty = true;

            // Value
            var cValue = HyperGrid1.AddColumn(new HGDataColumn("Value", GlobalStrings.Value));
            cValue.DashOnEmpty = true;

            // Page set on
            HyperGrid1.AddColumn(new HGDataColumn("PageURLName", GlobalStrings.SetOn));
            // LastColumn is the PageURLName column just added, which has no local variable.
            HyperGrid1.LastColumn.InsertWBRs = false;
            HyperGrid1.LastColumn.DashOnEmpty = true;

            // Set At
            var cSetAt = new HGDateTimeColumn("SetAtUTC", GlobalStrings.SetAt);
            cSetAt.DashOnEmpty = true;
            // Values are stored in UTC and shown in the management user's time zone. "{0:T}" shows
            // only the time, not the date.
            cSetAt.TimeZone = UserHelper.ManagementUser.TimeZone;
            cSetAt.DataFormatString = "{0:T}";
            HyperGrid1.AddColumn(cSetAt);

            // Rows are sorted by key, and a user with no custom variables gets an empty grid.
            var orderedData = from p in user.CustomVariables.Values orderby p.Key select p;
            var customVariables = new List<CustomVariableGridItem>();

            CustomVariableGridItem item;

            foreach (var customValue in orderedData)
            {
                item = new CustomVariableGridItem();
                item.Key = customValue.Key;
                item.Value = customValue.Value;
                item.PageURLName = UserTrackingItemList.GetPageContent(customValue.PageURL, customValue.PageName);
                item.SetAtUTC = customValue.SetAtUtc;

                customVariables.Add(item);
            }

            // The field names given to the columns are the property names of
            // CustomVariableGridItem, so renaming a property requires changing its column too.
            HyperGrid1.QuickBind(customVariables.ToArray());
        }
    }
}
