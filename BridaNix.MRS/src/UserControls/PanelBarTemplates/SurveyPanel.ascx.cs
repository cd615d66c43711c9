/*
 * Builds the survey navigation tree in a side panel. On each load, Page_Load sets up the
 * RadTreeView and builds a PanelTree holding an all-surveys node and an expanded results node. The
 * results node has children for each brand, for agents and for surveys. The tree is mapped onto
 * the tree view, node images are rewritten, the node for the current page URL is found and
 * expanded, and frame URLs are set. Nodes whose children load on expansion get their frame URLs
 * from the NodeExpand handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvbeDex.Web;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses;
using Telerik.Web.UI;
using BridaNix.HelperClasses.Translation;
using BridaNix.HelperClasses.Tree;
using BridaNix.HelperClasses.Tree.Survey;
using BridaNix.Data;

namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
    public partial class SurveyPanel : SmarterPanelItem
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            STRadHelper.Setup(SurveyNav, Page as CustomPage);

            CreateTreeRoot(SurveyNav);
            RecursiveSetImages(SurveyNav.Nodes);

            RadTreeNode node;
            STRadHelper.FindAndExpandCurrentNode(SurveyNav.Nodes, PageURL, out node);
            STRadHelper.SetupURLsForFrame(SurveyNav.Nodes);
        }

        protected void CreateTreeRoot(RadTreeView treeView)
        {
            PanelTree tree = new PanelTree(Page, "SurveyPanel", "sp");

            // All Surveys
            tree.AddNode(new AllSurveysNode());

            // Results
            tree.AddNode(new SurveyResultsNode()).Expand()
                //By Brands
                .AddNodes(new Func<List<PanelTreeNode>>(GetBrandNodes))
                //By Agents
                .AddNode(new SurveyResultsByAgentNode())
                .AddNode(new SurveyResultsBySurveyNode());

            // Rendering
            PanelTreeRadTreeViewMapper mapper = new PanelTreeRadTreeViewMapper();
            mapper.Map(tree, treeView);

            //Add URLs for frame on expansion
            treeView.NodeExpand += treeView_NodeExpand;
        }

        /// <summary>
        /// Creates one SurveyBrandNode for each cached brand, sorted by translated brand name.
        /// </summary>
        public static List<PanelTreeNode> GetBrandNodes()
        {
            var brandNodes = new List<PanelTreeNode>();
            BrandCache.GetAll().OrderBy(b => TranslationHelper.GetTranslation(b.BrandName)).Each(b => brandNodes.Add(new SurveyBrandNode(b)));
            return brandNodes;
        }

        /// <summary>
        /// Children added when a node expands were not present when Page_Load set frame URLs, so
        /// their URLs are set here.
        /// </summary>
        private static void treeView_NodeExpand(object sender, RadTreeNodeEventArgs e)
        {
            STRadHelper.SetupURLsForFrame(e.Node.Nodes);
        }

        /// <summary>
        /// Walks the tree depth first and replaces each node's image with ImagePath of the image's
        /// file name alone, so "a/b/folder.gif" becomes ImagePath("folder.gif"). Both branches set
        /// the image the same way; only nodes with children recurse.
        /// </summary>
        protected void RecursiveSetImages(RadTreeNodeCollection rtnc)
        {
            foreach (RadTreeNode rtn in rtnc)
            {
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

    }
}
