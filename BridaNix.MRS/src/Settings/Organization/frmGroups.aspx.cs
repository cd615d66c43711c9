using System;
using System.Collections.Generic;
using System.Web.UI;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using BridaNix.Data.SpecialQueries;

namespace BridaNix.MRS.Settings.Organization
{
    public partial class frmGroups : BridaNix.MRS.HelperClasses.CustomPage
    {
        #region Nested type: gridItem

        /// <summary>
        ///     Wrapper for filling items of group grid
        /// </summary>
        protected class gridItem
        {
            private readonly DepartmentEntity TheDepartment;
            private readonly GroupEntity TheGroup;

            /// <summary>
            ///     Constructor
            /// </summary>
            /// <param name="department">Department object</param>
            /// <param name="group">Group object</param>
            public gridItem(DepartmentEntity department, GroupEntity group)
            {
                TheDepartment = department;
                TheGroup = group;
            }

            /// <summary>
            ///     Group ID
            /// </summary>
            public int GroupID
            {
                get { return TheGroup.GroupID; }
            }
            /// <summary>
            ///     Group name
            /// </summary>
            public string GroupName
            {
                get { return TheGroup.GroupName; }
            }

            /// <summary>
            ///     Department name
            /// </summary>
            public string DepartmentName
            {
                get { return TheDepartment.DisplayName; }
            }

            /// <summary>
            ///     Ticket distribution method
            /// </summary>
            public string TicketDistributionMethod
            {
                get
                {
                    // Values 1 to 3 map to named methods; any other stored value, including zero,
                    // shows the default label.
                    switch (TheGroup.TicketDistributionMethod)
                    {
                        case (int)TicketDistributionMethods.CherryPicking:
                            return GlobalStrings.TicketMethod_CherryPicking;
                        case (int)TicketDistributionMethods.RoundRobin:
                            return GlobalStrings.TicketMethod_RoundRobin;
                        case (int)TicketDistributionMethods.ServiceOriented:
                            return GlobalStrings.TicketMethod_ServiceOriented;
                        default:
                            return GlobalStrings.Default;
                    }
                }
            }

            /// <summary>
            ///     Users in the group
            /// </summary>
            public int Users { get; set; }

            /// <summary>
            ///     Active tickets assigned to group
            /// </summary>
            public int Tickets { get; set; }

            /// <summary>
            ///     Active chats assigned to group
            /// </summary>
            public int Chats { get; set; }
        }

        #endregion


        /// <summary>
        ///     Sets the text at the top of the screen, generates the grid,
        ///     and configures the add link
        /// </summary>
        /// <param name="sender">Object invoking the method</param>
        /// <param name="e">Additional arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //setup the screen
            Title = GlobalStrings.Groups;

            //set up details for the context menu
            HyperContextMenu1.CreateMenu(HyperGrid1, null, new object[] { btnEdit, btnDelete });

            // Refresh the grid only if we aren't performing post back on a ticket update message, which is triggered by the update panel.
            string eventTarget = Request.Form["__EVENTTARGET"];
            // On first load the grid is always built; on a postback it is rebuilt only when the
            // update panel itself raised it, so button events that rebuild the grid themselves do
            // not bind it twice.
            if (!IsPostBack || (eventTarget != null && eventTarget.Equals(UpdatePanel1.UniqueID)))
                GenerateGrid();
        }

        /// <summary>
        ///     Sets up the grid column definitions
        /// </summary>
        public void SetupGrid()
        {
            // Columns are cleared first because the grid is rebuilt on postbacks, and adding again
            // would duplicate every column.
            HyperGrid1.Columns.Clear();

            // The hidden URL column fills groupid with the row's GroupID, so double-clicking a row
            // opens that group; it is added directly rather than through AddColumn.
            var url = new HGUrlColumn("GroupID", "~/Settings/Organization/frmGroup.aspx?groupid={0}");
            HyperGrid1.Columns.Add(url); //clickable hidden column
            HyperGrid1.DoubleClickUrlColumn = url; //set the double click event to this column

            HyperGrid1.AddColumn(new HGCheckBoxColumn("GroupID")); //checkbox column
            HyperGrid1.AddColumn(new HGDataColumn("GroupName", GlobalStrings.GroupName));
            HyperGrid1.AddColumn(new HGDataColumn("DepartmentName", GlobalStrings.Department));
            HyperGrid1.AddColumn(new HGDataColumn("TicketDistributionMethod",
                                                  Data.Strings.Settings.Organization.frmGroups.TicketDistributionMethod) { HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center });
            HyperGrid1.AddColumn(new HGNumberColumn("Users", GlobalStrings.Users));
            HyperGrid1.AddColumn(new HGNumberColumn("Tickets", GlobalStrings.ActiveTickets));
            HyperGrid1.AddColumn(new HGNumberColumn("Chats", GlobalStrings.ActiveChats));
        }

        /// <summary>
        ///     Generates the grid
        /// </summary>
        private void GenerateGrid()
        {
            SetupGrid();
            var gridItems = new List<gridItem>();
            // The three count queries run once per build and are looked up per group, instead of
            // querying once for every group.
            Dictionary<int, int> userCountByGroup = Counts.GetUserCountsByGroup();
            Dictionary<int, int> ticketCountByGroup = Counts.GetAllActiveTicketsByGroup();
            Dictionary<int, int> chatCountByGroup = Counts.GetAllActiveChatsByGroup();

            int count;
            foreach (DepartmentEntity department in DepartmentCache.GetAll())
            {
                // Deleted or internal departments are skipped with all their groups, even groups
                // that are neither deleted nor internal themselves.
                if (!(department.IsDeleted || department.IsInternal))
                {
                    foreach (GroupEntity group in GroupCache.GetByDepartment(department.DepartmentID))
                    {
                        // Deleted and internal groups are hidden, so they can never be checked and
                        // passed to the delete handler from this grid.
                        if (!(group.IsDeleted || group.IsInternal))
                        {
                            var gridItem = new gridItem(department, group);
                            // A group missing from a count dictionary has no users, tickets or
                            // chats, so its count stays at zero instead of throwing; the same
                            // variable is reused for the lookups.
                            if (userCountByGroup.TryGetValue(group.GroupID, out count))
                                gridItem.Users = count;
                            if (ticketCountByGroup.TryGetValue(group.GroupID, out count))
                                gridItem.Tickets = count;
                            if (chatCountByGroup.TryGetValue(group.GroupID, out count))
                                gridItem.Chats = count;
                            gridItems.Add(gridItem);
                        }
                    }
                }
            }

            // Rows appear in department order from the cache and, within each department, in the
            // order the group cache returns them.
            HyperGrid1.QuickBind(gridItems);
        }

        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            // The grid raises this when it needs its data again, and the grid is rebuilt from the
            // caches and counts each time.
            GenerateGrid();
        }

        /// <summary>
        ///     Deletes selected groups
        /// </summary>
        /// <param name="sender">Object invoking the method</param>
        /// <param name="e">Additional arguments</param>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            List<int> rowIdentifiers = HyperGrid1.CheckedRowIntegers;
            // With nothing checked there is nothing to delete, and the grid is just rebound.
            if (rowIdentifiers.Count == 0)
            {
                //regenerate the grid
                GenerateGrid();
                return;
            }
            // The transfer pop-up takes a single id, so checking several groups is rejected as a
            // whole and none are deleted.
            if (rowIdentifiers.Count > 1)
            {
                ResultFailure = GlobalStrings.DeleteErrorText;
                GenerateGrid();
                return;
            }

            // The checked value is the GroupID from the checkbox column, so it is looked up in the
            // group cache.
            GroupEntity delGroup = GroupCache.Get(rowIdentifiers[0]);
            // Front-line groups are refused here before the pop-up opens, so no transfer target is
            // ever asked for them.
            if (delGroup.IsFrontLine)
            {
                // Error: Do not delete front line group
                ResultFailure = Data.Strings.Settings.Organization.frmGroups.ErrorDeleteFrontLineGroup;
                GenerateGrid();
                return;
            }

            // Call the pop up to find a new owner of the selected groups
            // A startup script, so that the site's script that opens the pop-up is loaded by then.
            ScriptManager.RegisterStartupScript(this, GetType(), "TransferWindow",
                                                    string.Format("ShowDeleteTransferWindow('{0}');",
                                                                  WebPath.VirtualAppPath +
                                                                  "UserControls/Popups/frmDeleteTransfer.aspx?type=group&id=" +
                                                                  rowIdentifiers[0]), true);

            //regenerate the grid
            GenerateGrid();
        }
    }
}
