/*
 * Builds the News navigation tree in a panel. The static tree is loaded from an XML file, and one
 * node for each cached brand is attached under the node valued ByBrandNode. Helpers then translate
 * the text, expand the node for the current page, prepare links for the frame and apply the toggle
 * state kept under News in the session. Brand nodes are added before RecursiveSetImages runs, so
 * the image pass covers them too.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Web.UI;
using EvbeDex.Web;
using EvbeDex.Web.Controls;

using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Email;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;

using EvbeDex.Common;
using Telerik.Web.UI;
using BridaNix.HelperClasses;
using System.Web.UI.WebControls;

namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
    public class NewsPanel : SmarterPanelItem
    {
        protected RadTreeView Nav;
        protected EvbeDex.Web.Controls.ScriptBlock ScriptBlock1;

        protected void Page_Load(object sender, EventArgs e)
        {
            STRadHelper.Setup(Nav, Page as CustomPage);
            Nav.LoadContentFile("~/App_Data/Navigation/UserNewsPanel.xml");

            RadTreeNode n = Nav.FindNodeByValue("ByBrandNode");
            AddBrandedNodes(n);

            STRadHelper.TranslateTree(Nav,Page as CustomPage);
            RecursiveSetImages(Nav.Nodes);

            RadTreeNode currentNode;
            STRadHelper.FindAndExpandCurrentNode(Nav.Nodes, PageURL, out currentNode);

            STRadHelper.SetupURLsForFrame(Nav.Nodes);

            STRadHelper.PerformTreeToggle(Nav, Session, "News");
        }

        private void AddBrandedNodes(RadTreeNode toAttachTo)
        {
            List<BridaNix.Data.BrandEntity> brands = BrandCache.GetAll();

            foreach(BridaNix.Data.BrandEntity entity in brands)
            {
                // Each brand node shows the translated brand name, carries the brand ID as its
                // value and links to the branded news list for that brand.
                toAttachTo.Nodes.Add(
                    new RadTreeNode(
                        TranslationHelper.GetTranslation(entity.BrandName),
                        entity.BrandID.ToString(),
                        string.Format("%VPath%/Content/frmNewsItems.aspx?mode=branded&brandid={0}&pagesrc=NewsItems", entity.BrandID)
                    )
                    {
                        ImageUrl = "Article.gif"
                    }
                );
            }
        }

        /// <summary>
        /// Walks the whole tree, keeping only the file name of any image and passing it through
        /// ImagePath. Nodes with children default to folder.gif and leaves to Journal.gif, so a
        /// brand leaf set to Article.gif becomes ImagePath("Article.gif").
        /// </summary>
        protected void RecursiveSetImages(RadTreeNodeCollection rtnc)
        {
            foreach(RadTreeNode rtn in rtnc)
            {
                if(rtn.Nodes.Count > 0)
                {
                    rtn.ImageUrl = ImagePath(string.IsNullOrEmpty(rtn.ImageUrl) ? "folder.gif" : Path.GetFileName(rtn.ImageUrl));
                    RecursiveSetImages(rtn.Nodes);
                }
                else
                {
                    rtn.ImageUrl = ImagePath(string.IsNullOrEmpty(rtn.ImageUrl) ? "Journal.gif" : Path.GetFileName(rtn.ImageUrl));
                }
            }
        }
    }
}
