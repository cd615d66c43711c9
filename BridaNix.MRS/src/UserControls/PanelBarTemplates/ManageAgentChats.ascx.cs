/*
 * Builds the agent-chats navigation tree for a panel bar: the tree is set up and given its root,
 * every node's icon is moved into the current theme's 16x16 image folder, the node for the current
 * page URL is expanded, and node URLs are prepared for the frame.
 */
using System;
using System.IO;
using Telerik.Web.UI;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Tree.TreePanel;
using BridaNix.HelperClasses;
using EvbeDex.Web;


namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
    /// <summary>
    /// The ManageAgentChats tree panel
    /// </summary>
    public partial class ManageAgentChats : SmarterPanelItem
    {
        #region Page Events

        /// <summary>
        /// Gets called when the page is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            STRadHelper.Setup(AgentChatsNav, Page as CustomPage);
            ManageAgentChatsTreePanel.CreateTreeRoot(Page, AgentChatsNav);

            RecursiveSetImages(AgentChatsNav.Nodes);
            RadTreeNode node;
            STRadHelper.FindAndExpandCurrentNode(AgentChatsNav.Nodes, PageURL, out node);
            STRadHelper.SetupURLsForFrame(AgentChatsNav.Nodes);
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Walks the whole tree depth first; each node's ImageUrl is cut to its file name and
        /// rebuilt by ImagePath, so "a/b/chat.png" becomes the theme's images/16x16/chat.png.
        /// </summary>
        protected void RecursiveSetImages(RadTreeNodeCollection rtnc)
        {
            foreach (RadTreeNode rtn in rtnc)
            {
                // Only recurse on folders
                if (rtn.Nodes.Count > 0)
                {
                    rtn.ImageUrl = ImagePath(Path.GetFileName(rtn.ImageUrl));
                    RecursiveSetImages(rtn.Nodes);
                }
                else
                {
                    rtn.ImageUrl = ImagePath(Path.GetFileName(rtn.ImageUrl));
                }
            }
        }

        public string ImagePath(string image)
        {
            return WebPath.VirtualAppPath + "App_Themes/" + Page.Theme + "/images/16x16/" + image;

        }
        #endregion
    }
}
