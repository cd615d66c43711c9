/*
 * Builds a simple tree of PanelTreeNode items for one panel bar template and records tree names in
 * session state. GetKnownTreeNames builds the name list once per session. It takes the current
 * navigation section's panel bar template file names without ".ascx", then adds those of the
 * section named by the request's "section" value or, failing that, the TopBarSection cookie. Each
 * PanelTree constructor adds its own name to that list. AddNode and both AddNodes overloads attach
 * nodes at the top level and assign each an ID through GetNodeID before adding it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.SessionState;
using EvbeDex.Web;
using System;
using System.Web;
using System.Web.UI;

namespace BridaNix.HelperClasses.Tree
{
	public class PanelTree
	{
		public static List<string> GetKnownTreeNames(HttpSessionState Session)
		{
			// The list is cached under "PanelTree_KnownTreeNames", so later calls in the same
			// session return it without rereading the navigation sections.
			if(HttpContext.Current.Session["PanelTree_KnownTreeNames"] == null)
			{
				List<String> treeNames = new List<String>();
				foreach(string ascx in NavigationSection.GetCurrentSection(Session).PanelBarTemplates)
				{
					treeNames.Add(ascx.Replace(".ascx", ""));
				}

				if(HttpContext.Current != null)
				{
					string sectionName = HttpContext.Current.Request["section"];
					if (string.IsNullOrEmpty(sectionName))
                        sectionName = CookieParser.GetCookieHashValue(HttpContext.Current.Request, "TopBarSection");
					// The section's templates are added only when that name exists in
					// NavigationSection.Navigation. Names already in the list are skipped, so
					// there are no duplicates.
					if (NavigationSection.Navigation.ContainsKey(sectionName))
					{
						foreach (var ascx in NavigationSection.Navigation[sectionName].PanelBarTemplates)
						{
							if (treeNames.Contains(ascx.Replace(".ascx", "")) == false)
								treeNames.Add(ascx.Replace(".ascx", ""));
						}
					}
				}

				HttpContext.Current.Session["PanelTree_KnownTreeNames"] = treeNames;
			}
			return (List<string>)HttpContext.Current.Session["PanelTree_KnownTreeNames"];
		}


		/// <summary>
		/// This is a way to cast a parameterized panel bar template into an skeleton version of a panel tree.
		/// </summary>
		public PanelTree(Page containingPage, string treeName, string shortName)
		{
			// Records this tree's name in the session's known-name list if it is not already
			// there.
			List<string> knownTreeNames = GetKnownTreeNames(containingPage.Session);
			if (knownTreeNames.Contains(treeName) == false)
				knownTreeNames.Add(treeName);

			ShortName = shortName;
			TreeName = treeName;
			ContainingPage = containingPage;
			Nodes = new List<PanelTreeNode>();
		}

		public IList<PanelTreeNode> Nodes { get; private set; }
		public Page ContainingPage { get; set; }
		public string TreeName { get; set; }
		public string ShortName { get; set; }

        public PanelTreeNode AddNode(PanelTreeNode newNode)
		{
			newNode.Parent = null;
			newNode.ContainingTree = this;
			newNode.ContainingPage = ContainingPage;

            // The ID is computed before Nodes.Add, so the count equals the new node's index. The
            // first node of tree "ac" gets "ac_0", the second "ac_1".
            newNode.ID = PanelTree.GetNodeID(newNode);
			Nodes.Add(newNode);
			return newNode;
		}

        public static string GetNodeID(PanelTreeNode node)
        {
            return GetNodeID(node, 0);
        }
        public static string GetNodeID(PanelTreeNode node, int childrenCount)
        {
            // A top-level node takes the tree's ShortName and top-level count. A child takes its
            // parent's ID and the parent's child count, for example "ac_2_0".
            string prefix = node.Parent == null ? node.ContainingTree.ShortName : node.Parent.ID;
            int count = node.Parent == null ? node.ContainingTree.Nodes.Count : node.Parent.Nodes.Count;
            return String.Format("{0}_{1}", prefix, count);
        }

		/// <summary>
		/// Every returned node is made top-level by clearing Parent and is then numbered in order,
		/// in the same way as AddNode.
		/// </summary>
		public void AddNodes(Func<List<PanelTreeNode>> getNodesFunction)
		{
            List<PanelTreeNode> nodes = getNodesFunction.Invoke();
			foreach (PanelTreeNode node in nodes)
			{
				node.Parent = null;
				node.ContainingTree = this;
				node.ContainingPage = ContainingPage;
                

                node.ID = PanelTree.GetNodeID(node);
				Nodes.Add(node);
			}
            
		}

        /// <summary>
        /// This is added as a convenience method so that we can give classes that require an extended treenode the AddNodes semantic without rewriting this same piece of code (see channel chat nodes creation).
        /// </summary>
        public void AddNodes(List<PanelTreeNode> nodes)
        {
            // Same steps as the function overload, applied to a list the caller has already built.
            foreach (PanelTreeNode node in nodes)
            {
                node.Parent = null;
                node.ContainingTree = this;
                node.ContainingPage = ContainingPage;


                node.ID = PanelTree.GetNodeID(node);
                Nodes.Add(node);
            }

        }
	}
}
