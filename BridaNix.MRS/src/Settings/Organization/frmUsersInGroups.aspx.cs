/*
 * Shows which agents belong to which groups, grouped by department, and lets checked memberships
 * be deleted. On first load Page_Load calls GenerateGrid, which rebuilds the columns through
 * SetupGrid and then walks departments, their groups and each group's membership records from the
 * caches. It wraps every surviving combination in a gridItem and binds the list to the grid, 20
 * rows per page. Deleting and the grid's regenerate event both rebuild the whole list afterwards.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using EvbeDex.Web.Controls;
using EvbeDex.Web;
namespace BridaNix.MRS.Settings.Organization
{
    public class frmUsersInGroups : BridaNix.MRS.HelperClasses.CustomPage
    {
        protected ButtonBarIcon AddUserInGroupIcon;
        protected ButtonBarEditIcon btnEdit;
        protected ButtonBarDeleteIcon btnDelete;
        protected HyperContextMenu HyperContextMenu1;
        protected UpdatePanel UpdatePanel1;
        protected HyperGrid HyperGrid1;
        protected UpdatePanel UpdatePanel2;
        protected HyperPager HyperPager1;

        /// <summary>
        /// Flattens one department, group, membership and user into a single row; the grid columns
        /// bind to these properties by name, so the names in SetupGrid must match them.
        /// </summary>
        protected class gridItem
        {
            DepartmentEntity TheDepartment;
            GroupEntity TheGroup;
            UserInGroupEntity TheUserInGroup;
            UserEntity TheUser;

            public gridItem(DepartmentEntity department, GroupEntity group, UserInGroupEntity userInGroup, UserEntity user)
            {
                TheDepartment = department;
                TheGroup = group;
                TheUserInGroup = userInGroup;
                TheUser = user;
            }

            public int GroupID
            {
                get
                {
                    return TheGroup.GroupID;
                }
            }
            
            public int UserID
            {
                get
                {
                    return TheUser.UserID;
                }
            }

            public string DepartmentName
            {
                get
                {
                    return TheDepartment.DisplayName;
                }
            }

            public string GroupName
            {
                get
                {
                    return TheGroup.GroupName;
                }
            }

            public string UserName
            {
                get
                {
                    return TheUser.DisplayName;
                }
            }

            public int TicketWeight
            {
                get
                {
                    return TheUserInGroup.TicketWeight;
                }
            }

            public int ChatWeight
            {
                get
                {
                    return TheUserInGroup.ChatWeight;
                }
            }

            /// <summary>
            /// Builds the checkbox key that btnDelete_Click splits back apart; GroupID 12 and
            /// UserID 7 give "12_7".
            /// </summary>
            public string GroupIDPlusUserID
            {
                get
                {
                    return string.Format("{0}_{1}", this.GroupID, this.UserID);
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs before the IsPostBack check, so the menu is wired to the grid and buttons
            // on every request, not only the first.
            HyperContextMenu1.CreateMenu(HyperGrid1, null, btnEdit, btnDelete);
            if (!IsPostBack)
                GenerateGrid();
        }

        /// <summary>
        /// Columns are cleared first because GenerateGrid calls this on every rebuild; without
        /// that, each delete or regenerate would append a second set of columns.
        /// </summary>
        public void SetupGrid()
        {
            ShowGridFooter = true;
            HyperGrid1.Columns.Clear();

            // The two listed properties fill {0} and {1}, so a row with group 12 and user 7 links
            // to the edit page for groupid=12 and userid=7; the same column is the double-click
            // target.
            HGUrlColumn urlCol = new HGUrlColumn("GroupID,UserID", WebPath.VirtualAppPath + "Settings/Organization/frmUserInGroup.aspx?groupid={0}&userid={1}");
            HyperGrid1.Columns.Add(urlCol);
            HyperGrid1.DoubleClickUrlColumn = urlCol;
            
            HyperGrid1.AddColumn(new HGCheckBoxColumn("GroupIDPlusUserID"));
            HyperGrid1.AddColumn(new HGDataColumn("DepartmentName", GlobalStrings.Department));
            HyperGrid1.AddColumn(new HGDataColumn("GroupName", GlobalStrings.Group));
            HyperGrid1.AddColumn(new HGDataColumn("UserName", GlobalStrings.User));
            HyperGrid1.AddColumn(new HGNumberColumn("TicketWeight", BridaNix.Data.Strings.Settings.Organization.frmUsersInGroups.TicketWeight));
            HyperGrid1.AddColumn(new HGNumberColumn("ChatWeight", BridaNix.Data.Strings.Settings.Organization.frmUsersInGroups.ChatWeight));
        }
        
        void GenerateGrid()
        {
            // init
            List<gridItem> gridList = new List<gridItem>();
            // Users keyed by ID, restricted to the agent role; a membership whose user is missing
            // here is left out of the grid.
            Dictionary<int, UserEntity> agents = UserCache.GetDictionaryByRoleID(RoleEntity.Role_Agent);
            SetupGrid();
            // get all the items for the grid
            UserEntity ue;
            foreach (DepartmentEntity de in DepartmentCache.GetAll())
            {
                // Internal or deleted departments and groups are skipped together with everything
                // beneath them.
                if (de.IsInternal || de.IsDeleted)
                    continue;
                foreach (GroupEntity ge in GroupCache.GetByDepartment(de.DepartmentID))
                {
                    if (ge.IsInternal || ge.IsDeleted)
                        continue;
                    foreach (UserInGroupEntity uige in UserInGroupCache.GetByGroupID(ge.GroupID))
                    {
                        ue = null;
                        agents.TryGetValue(uige.UserID, out ue);
                        // Only memberships whose user was found among the agents become rows.
                        if (ue != null)
                            gridList.Add(new gridItem(de, ge, uige, ue));
                    }
                }
            }
            // bind
            HyperGrid1.QuickBind<gridItem>(gridList, HyperPager1, 20);
        }

        /// <summary>
        /// Rebuilds the rows and columns from the caches whenever the grid asks to be regenerated.
        /// </summary>
        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }
        
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            foreach (string s in HyperGrid1.CheckedRows)
            {
                string[] splits = s.Split('_');
                int groupid, userid;
                // Keys that do not split into exactly two integers are skipped without error;
                // "12_7" deletes the relation between group 12 and user 7.
                if (splits.Length == 2 && int.TryParse(splits[0], out groupid) && int.TryParse(splits[1], out userid))
                {
                    UserInGroupEntity.DeleteRelation(groupid, userid);
                }
            }
            // Rebinds after all deletions so removed memberships disappear from the list.
            GenerateGrid();
        }
    }
}
