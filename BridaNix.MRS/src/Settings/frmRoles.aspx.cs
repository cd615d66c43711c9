/*
 * Lists all roles in a grid and deletes the checked ones. GenerateGrid builds the columns and
 * binds every role, sorted by category name and then by description. It runs on the first request,
 * after a delete, and whenever the grid raises RegenerateGrid; other postbacks do not rebuild it
 * here. A delete removes only custom roles. It then clears EffectiveRolePermissions before the
 * grid is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Data;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings
{
    public partial class frmRoles : CustomPage
    {

        protected override void OnInit(EventArgs e)
        {
            HyperGrid1.RegenerateGrid += HyperGrid1_RegenerateGrid;
            DeleteIcon.Click += DeleteIcon_Click;
            base.OnInit(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            HyperContextMenu1.CreateMenu(HyperGrid1, null, EditIcon, DeleteIcon);
            if (!IsPostBack)
                GenerateGrid();
        }

        private void GenerateGrid()
        {
            HyperGrid1.Columns = new List<EvbeDex.HyperControls.HGDataColumn>()
            {
                new EvbeDex.HyperControls.HGUrlColumn("RoleID", "~/Settings/frmRole.aspx?roleid={0}"),
                new EvbeDex.HyperControls.HGCheckBoxColumn("RoleID"),
                new EvbeDex.HyperControls.HGDataColumn("DisplayDescription", BridaNix.Data.GlobalStrings.Role){HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left},
                new EvbeDex.HyperControls.HGDataColumn("RoleCategoryName", BridaNix.Data.GlobalStrings.RoleType){HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center},
                new EvbeDex.HyperControls.HGNumberColumn("CountOfUsersInRole", BridaNix.Data.GlobalStrings.Users){HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center},
                new EvbeDex.HyperControls.HGBooleanColumn("IsCustomRole", BridaNix.Data.GlobalStrings.IsCustomRole),
            };

            // The first column links to frmRole.aspx with the role ID, and double-clicking a row
            // follows that same link.
            HyperGrid1.DoubleClickUrlColumn = (EvbeDex.HyperControls.HGUrlColumn)HyperGrid1.Columns[0];

            var allEntities = from p in RoleEntityBase.GetAll()
                              orderby p.RoleCategoryName, p.DisplayDescription
                              select p;
            HyperGrid1.QuickBind(allEntities.ToList());
        }

        protected void DeleteIcon_Click(object sender, EventArgs e)
        {
            foreach (int i in HyperGrid1.CheckedRowIntegers)
            {
                // Convert.ToInt16 throws OverflowException for an ID outside the Int16 range.
                RoleEntity r = RoleEntityBase.Get(Convert.ToInt16(i));
                // Built-in roles are skipped rather than deleted. The failure message is set and
                // the loop goes on with the remaining checked rows, so a single message covers any
                // number of built-in roles.
                if(r.IsCustomRole)
                    r.Delete();
                else
                    ResultFailure = BridaNix.Data.Strings.Settings.frmRoles.CannotDeleteBuiltin;
            }
            EffectiveRolePermissions.Clear();
            GenerateGrid();
        }

        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }
    }
}
