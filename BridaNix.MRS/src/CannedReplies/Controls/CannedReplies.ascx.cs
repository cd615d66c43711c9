using System;
using System.Web.UI;

using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Tree.Menus;
using BridaNix.HelperClasses.Translation;

using BridaNix.MRS;
using BridaNix.MRS.Common;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;

using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.Web.WebControls;
using BridaNix.MRS.HelperClasses.Tree.Items;
using BridaNix.HelperClasses.Settings;

namespace BridaNix.MRS.CannedReplies.Controls
{
    /// <summary>
    /// This user control displays canned replies in tree format.
    /// </summary>
    public partial class CannedReplies : SmarterPanelItem
    {
        /// <summary>
        /// Returns the location of the add/edit folder modal.
        /// </summary>
        public string AddEditFolderLocation { get { return WebPath.VirtualAppPath + "CannedReplies/Modals/frmCannedReplyCategory.aspx"; } }
        /// <summary>
        /// Gets the location of the delete folder confirmation modal.
        /// </summary>
        public string DeleteFolderLocation { get { return WebPath.VirtualAppPath + "Common/Modals/frmDeleteConfirmation.aspx"; } }
        /// <summary>
        /// Gets the general message displayed when a user attempts an unauthorized action.
        /// </summary>
        public string CanNotEditMessage { get { return GlobalStrings.CanNotEditOrDelete; } }

        /// <summary>
        /// Initializes user control properties, for both first time and post-back events.
        /// </summary>
        /// <param name="sender">Source object which fired the event.</param>
        /// <param name="e">Event arguments.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The header shows the panel's configured text.
            HeaderText.Text = PanelText;

            //Set client expanded/collapsed attrs to get rid of icon changing on click
            this.treeView.Options.ClientExpanded = "RecordTreeExpanded";
            // These client handlers take over expand and collapse, so folder icons do not change
            // when clicked.
            this.treeView.Options.ClientCollapsed = "RecordTreeCollapsed";

            // The actions menu is filled before the context menu is built from it, so the context
            // menu shows the same items.
            CreateActionsMenu(this.menuActions);

            CannedReplyMenu.CreateTreeRoot(this.Page, treeView);
            // The context menu ID is set after CreateContext, so the tree receives the menu's
            // client ID.
            this.contextMenu.CreateContext(null, menuActions);

            //Set context menu ID to ensure proper functionality.
            treeView.Options.ContextMenuID = this.contextMenu.ClientID;

        }

        /// <summary>
        /// Creates actions menu providing appropriate options for the agent.
        /// </summary>
        /// <param name="menu">Actions menu to add tems to.</param>
        private void CreateActionsMenu(MenuItem menu)
        {
            // A new folder is created under whichever folder is selected, passed as rootid.
            MenuItem menuAdd = new MenuItem()
            {
                ResourceID = "@AddFolder",
                ID = "menuAdd",
                ClientSideCommand = "SpawnHyperWindow('" + this.AddEditFolderLocation + "?rootid=' + GetSelectedFolder(), 370, 140);"
            };
            
            // System folders cannot be edited or deleted. The client-side check returns before the
            // modal opens.
            MenuItem menuEdit = new MenuItem()
            {
                ResourceID = "@EditFolder",
                ID = "menuEdit",
                ClientSideCommand = "if (IsSystemFolder()) return; SpawnHyperWindow('" + this.AddEditFolderLocation + "?categoryid=' + GetSelectedFolder(), 350, 150);"
            };

            // Type "responsecategory" tells the shared delete confirmation modal what kind of item
            // the ID refers to.
            MenuItem menuDelete = new MenuItem()
            {
                ResourceID = "@DeleteFolder",
                ID = "menuDelete",
                ClientSideCommand = "if (IsSystemFolder()) return; SpawnHyperWindow('" 
                                    + this.DeleteFolderLocation + "?type=responsecategory&id=' + GetSelectedFolder(), 350, 150);"
            };

            menu.Items.Add(menuAdd);
            menu.Items.Add(menuEdit);
            menu.Items.Add(menuDelete);
        }
    }
}
