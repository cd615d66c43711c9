/*
 * Builds the instant messenger management navigation tree for a panel bar. Page_Load prepares the
 * tree control and fills it from ManageInstantMessengerTreePanel. It then points every node image
 * at the active skin, expands the node that matches the current page URL and adjusts node URLs for
 * frame navigation. Each step relies on the nodes created before it.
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
using BridaNix.Data.Enums;

namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
    public class ManageInstantMessenger : SmarterPanelItem
    {
        protected RadTreeView ManageIMNav;
        protected ScriptBlock ScriptBlock1;

        #region events
        protected void Page_Load(object sender, EventArgs e)
        {
            STRadHelper.Setup(ManageIMNav, Page as CustomPage);

            // The tree must be filled here before the image, selection and URL passes that follow.
            ManageInstantMessengerTreePanel.CreateTreeRoot(Page, ManageIMNav);

            RecursiveSetImages(ManageIMNav.Nodes);

            RadTreeNode selected;
            STRadHelper.FindAndExpandCurrentNode(ManageIMNav.Nodes, PageURL, out selected);
            STRadHelper.SetupURLsForFrame(ManageIMNav.Nodes);        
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
                    // Keeps only the image's file name and resolves it through ImagePath; for
                    // example "x/y/im.png" becomes ImagePath("im.png"). Leaves are rewritten the
                    // same way without recursion.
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
