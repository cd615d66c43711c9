/*
 * Builds the agent chats navigation tree for a panel bar. Page_Load prepares the tree control and
 * fills it from AgentChatsTreePanel. It then rewrites every node image for the active skin,
 * expands the node that matches the current page URL and adjusts node URLs for frame navigation.
 * Each step works on the nodes the previous one produced, so the order matters.
 */
using System;
using System.Web;
using System.Web.UI;
using Telerik.Web.UI;
using EvbeDex.Web;
using System.IO;
using System.Web.UI.WebControls;
using BridaNix.HelperClasses;
using BridaNix.Data;
using EvbeDex.Web.Controls;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Tree.TreePanel;

namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
    public class AgentChats : SmarterPanelItem
    {
        protected RadTreeView AgentChatsNav;
        protected ScriptBlock ScriptBlock1;

        #region events
        protected void Page_Load(object sender, EventArgs e)
        {
            STRadHelper.Setup(AgentChatsNav, Page as CustomPage);

            // Nodes must exist before the image and selection passes below can act on them.
            AgentChatsTreePanel.CreateTreeRoot(Page, AgentChatsNav);
            RecursiveSetImages(AgentChatsNav.Nodes);

            RadTreeNode selected;
            STRadHelper.FindAndExpandCurrentNode(AgentChatsNav.Nodes, PageURL, out selected);
            STRadHelper.SetupURLsForFrame(AgentChatsNav.Nodes);   
        }
        #endregion

        #region supporting methods
        /// <summary>
        /// This recursive method will setup all Nav Images to use the Active skin
        /// </summary>
        /// <param name="rtnc">The Nodes Collection to check through</param>
        protected void RecursiveSetImages(RadTreeNodeCollection rtnc)
        {
            foreach (RadTreeNode rtn in rtnc)
            {
                if (rtn.Nodes.Count > 0)
                {
                    // Only the file name of the current image is kept and resolved again through
                    // ImagePath, so "a/b/chat.png" becomes ImagePath("chat.png"). Leaves get the
                    // same rewrite; only parents recurse into their children.
                    rtn.ImageUrl = ImagePath(Path.GetFileName(rtn.ImageUrl));
                    RecursiveSetImages(rtn.Nodes);
                }
                else
                {
                    rtn.ImageUrl = ImagePath(Path.GetFileName(rtn.ImageUrl));
                }
            }
        }
        #endregion
    }
}
