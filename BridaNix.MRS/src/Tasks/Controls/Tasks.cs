/*
 * Panel item that sets its header from PanelText, names the client-side functions the tree view
 * calls on expand and collapse, and builds the tree's root through the task menu helper on each
 * load.
 */
using System;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.HelperClasses.Tree;

namespace BridaNix.MRS.Tasks.Controls
{
    public class Tasks : SmarterPanelItem
    {
        protected Literal HeaderText;
        protected HyperTreeView treeView;
        protected ScriptBlock ScriptBlock1;

        protected void Page_Load(object sender, EventArgs e)
        {
            HeaderText.Text = PanelText;

            treeView.Options.ClientExpanded = "RecordTreeExpanded";
            treeView.Options.ClientCollapsed = "RecordTreeCollapsed";

            Menus.TaskMenu.CreateTreeRoot(Page, treeView);
        }
    }
}
