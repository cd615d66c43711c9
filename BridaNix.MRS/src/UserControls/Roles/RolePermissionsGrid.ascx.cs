using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.Enums;

namespace BridaNix.MRS.UserControls.Roles
{
    /// <summary>
    /// User control used to manage a permissions grid for roles
    /// </summary>
    public partial class RolePermissionsGrid : UserControl
    {
        /// <summary>
        /// Role ID Permissions are being set for
        /// </summary>
        public int RoleId { get; set; }

        /// <summary>
        /// The area having permissions managed (e.g. RolePermissionsArea.KbArticles)
        /// </summary>
        [System.ComponentModel.DefaultValue(RolePermissionsArea.KbArticles)]
        public RolePermissionsArea PermissionsArea { get; set; }

        /// <summary>
        /// Raises the Init event
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // The handler is hooked in OnInit so it is attached before LoadPermissions binds
            // during Page_Load.
            FolderPermissionsRepeater.ItemDataBound += FolderPermissionsRepeater_ItemDataBound;
            base.OnInit(e);
        }

        /// <summary>
        /// Called when a databound control event in the permissions grid is raised
        /// </summary>
        private void FolderPermissionsRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {

        }

        /// <summary>
        /// Runs when the page is loaded
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Permissions are bound only on the first request; on a postback the repeater rebuilds
            // its items from view state.
            if (!IsPostBack)
            {
                LoadPermissions();
            }
        }

        /// <summary>
        /// Loads permissions in the grid
        /// </summary>
        private void LoadPermissions()
        {
            var rolePermissions = RolePermissionEntity.GetByRoleIDAndRolePermissionsArea(RoleId, PermissionsArea);
            // Only KbArticles binds any data. The other generators are empty, and an area not
            // listed here binds nothing.
            switch (PermissionsArea)
            {
                case RolePermissionsArea.KbArticles:
                    GenerateKbPermissions();
                    break;
                case RolePermissionsArea.NewsItems:
                    GenerateNewsItemsPermissions();
                    break;
                case RolePermissionsArea.Reports:
                    GenerateReportPermissions();
                    break;
                case RolePermissionsArea.Tickets:
                    GenerateTicketPermissions();
                    break;
            }
        }

        /// <summary>
        /// Begins generation of the UI for the ticket section
        /// </summary>
        private void GenerateTicketPermissions()
        {
            
        }

        /// <summary>
        /// Begins generation of the UI for the report section
        /// </summary>
        private void GenerateReportPermissions()
        {
            
        }

        /// <summary>
        /// Begins generation of the UI for the news section
        /// </summary>
        private void GenerateNewsItemsPermissions()
        {
            
        }

        /// <summary>
        /// Begins generation of the UI for the KB section
        /// </summary>
        private void GenerateKbPermissions()
        {
            // The grid is bound to one allowed entry for category 1, built in memory.
            // Convert.ToInt16 throws OverflowException when RoleId is outside the Int16 range, for
            // example 40000.
            var kbTemp = new RolePermissionEntity
            {
                IsAllowed = true,
                KbCategoryID = 1,
                RoleAreaPermissionsID = (int) PermissionsArea,
                RoleID = Convert.ToInt16(RoleId)
            };

            var permissionList = new List<RolePermissionEntity>();
            permissionList.Add(kbTemp);

            FolderPermissionsRepeater.DataSource = permissionList;
            FolderPermissionsRepeater.DataBind();
        }

        /// <summary>
        /// Saves the permissions in the grid
        /// </summary>
        /// <returns></returns>
        public bool SavePermissions()
        {
            return false;
        }
    }
}
