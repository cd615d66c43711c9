using System;
using System.Collections.Generic;
using System.Web;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using Telerik.Web.UI;
using System.Web.UI;
using BridaNix.Data.SpecialQueries;
using EvbeDex.Web.Controls;

namespace BridaNix.MRS.Settings.Organization
{
    /// <summary>
    /// Departments page that lists the departments in a grid
    /// </summary>
    public class frmDepartments : CustomPage
    {
        protected ButtonBarIcon AddDepartmentIcon;
        protected ButtonBarEditIcon btnEdit;
        protected ButtonBarIcon btnDelete;
        protected HyperContextMenu HyperContextMenu1;
        protected UpdatePanel UpdatePanel1;
        protected HyperGrid HyperGrid1;

        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            // The context menu is tied to the grid's Edit and Delete buttons on every load,
            // postbacks included.
            HyperContextMenu1.CreateMenu(HyperGrid1, null, btnEdit, btnDelete);

            Title = GlobalStrings.Departments;

            // This method was chosen because it check the entire post information for the target
            // on the other hand, the gridView has only showed the target after sorting the grid (the first time it was selected)
            if (!IsPostBack || (Request.Form["__EVENTTARGET"] != null && Request.Form["__EVENTTARGET"].Equals(UpdatePanel1.UniqueID)))
                GenerateGrid();
        }

        /// <summary>
        /// Sets up the grid
        /// </summary>
        public void SetupGrid()
        {
            // Clearing first stops columns from doubling up, since GenerateGrid runs again after
            // every postback handler.
            HyperGrid1.Columns.Clear();

            var urlColumn = new HGUrlColumn("DepartmentID", WebPath.VirtualAppPath + "Settings/Organization/frmDepartment.aspx?deptid={0}");
            HyperGrid1.Columns.Add(urlColumn);

            //Update the double click property of the page
            HyperGrid1.DoubleClickUrlColumn = urlColumn;

            //Add Delete dialog column
            HyperGrid1.AddColumn(new HGCheckBoxColumn("DepartmentID"));

            //Add data columns
            HyperGrid1.AddColumn(new HGDataColumn("DisplayName", GlobalStrings.DepartmentName));
            // DashOnEmpty draws a dash for empty values in this column.
            HyperGrid1.AddColumn(new HGDataColumn("PopAccount", BridaNix.Data.Strings.Settings.Organization.frmDepartments.PopAccount)).DashOnEmpty = true;
            HyperGrid1.AddColumn(new HGNumberColumn("Users", GlobalStrings.Users));
            HyperGrid1.AddColumn(new HGNumberColumn("Tickets", GlobalStrings.ActiveTickets));
            HyperGrid1.AddColumn(new HGNumberColumn("Chats", GlobalStrings.ActiveChats));
        }
        #endregion

        /// <summary>
        /// Generates the grid of departments
        /// </summary>
        private void GenerateGrid()
        {
            SetupGrid();

            var list = new List<gridItem>();
            // The three counts are loaded once per build and keyed by DepartmentID, so each row
            // does a lookup instead of its own query.
            var userCounts = Counts.GetUserCountsByDepartment();
            var activeTicketCounts = Counts.GetAllActiveTicketsByDepartment();
            var activeChatCounts = Counts.GetAllActiveChatsByDepartment();

            foreach (var department in DepartmentCache.GetAll())
            {
                // Deleted and internal departments are left out of the grid, though the count
                // dictionaries may still hold entries for them.
                if (department.IsDeleted || department.IsInternal)
                    continue;

                var data = new gridItem(department);
                int result;
                // A department missing from a count dictionary keeps the int default of 0 instead
                // of failing.
                if (userCounts.TryGetValue(department.DepartmentID, out result))
                    data.Users = result;
                if (activeTicketCounts.TryGetValue(department.DepartmentID, out result))
                    data.Tickets = result;
                if (activeChatCounts.TryGetValue(department.DepartmentID, out result))
                    data.Chats = result;
                list.Add(data);

            }

            HyperGrid1.QuickBind(list);
        }

        #region Nested type: gridItem

        /// <summary>
        /// A item in the page's grid
        /// </summary>
        protected class gridItem
        {
            private readonly DepartmentEntity TheDepartment; //The referring department for the grid data

            public gridItem(DepartmentEntity department)
            {
                TheDepartment = department;
            }

            public int DepartmentID { get { return TheDepartment.DepartmentID; } }

            public string DisplayName { get { return TheDepartment.DisplayName; } }

            public int Users { get; set; }

            public int Tickets { get; set; }

            public int Chats { get; set; }

            public string IsTicketSetup
            {
                get
                {
                    // A department counts as set up for tickets when tickets are enabled or it has
                    // a mail account; this compares against the "-" that PopAccount returns when
                    // it finds none.
                    if (TheDepartment.TicketsEnabled || PopAccount != "-")
                        return "Active";
                    return "-";
                }
            }

            public string IsChatSetup
            {
                get
                {
                    if (TheDepartment.ChatEnabled)
                        return "Active";
                    return "-";
                }
            }

            public string PopAccount
            {
                get
                {
                    // Runs a lookup on every read, so a bound row queries once per access; only
                    // the first account's LoginName is shown.
                    var popAccounts = PopAccountEntity.GetByDepartmentID(TheDepartment.DepartmentID);
                    if (popAccounts != null && popAccounts.Count > 0)
                        return popAccounts[0].LoginName;

                    return "-";
                }
            }
        }

        #endregion

        /// <summary>
        /// Recreates the grid if there was some visual update referring to the row selection
        /// </summary>
        /// <param name="sender">The object of the event</param>
        /// <param name="args">The arguments of the event</param>
        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        /// <summary>
        /// Deletes the department and recreates the grid
        /// </summary>
        /// <param name="sender">The object of the event</param>
        /// <param name="e">The arguments of the event</param>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            var checkIDs = HyperGrid1.CheckedRowIntegers;
            // An empty selection just redraws the grid, with no message shown.
            if (checkIDs.Count == 0)
            {
                GenerateGrid();
                return;
            }

            // Only one department can be deleted at a time because the transfer popup takes a
            // single id; selecting two or more sets ResultFailure and skips the popup.
            if (checkIDs.Count > 1)
            {
                ResultFailure = GlobalStrings.DeleteErrorText;
                GenerateGrid();
                return;
            }

            // Deletion is handed to a client-side popup carrying the single checked DepartmentID,
            // so the transfer target is chosen there; this handler removes nothing itself and only
            // rebuilds the grid.
            // A startup script, so that the site's script that opens the pop-up is loaded by then.
            ScriptManager.RegisterStartupScript(this, GetType(), "TransferWindow", string.Format("ShowDeleteTransferWindow('{0}');", WebPath.VirtualAppPath + "UserControls/Popups/frmDeleteTransfer.aspx?type=department&id=" + checkIDs[0]), true);
            GenerateGrid();
        }
    }
}
