/*
 * Tree node labelled with the @ByUser string. Its children are one AgentNode per agent from the
 * user cache. They are built when a server-side expand event matches this node, or added ahead
 * through PreaddChildren.
 */
using System.Collections.Generic;

using Telerik.Web.UI;

using BridaNix.Data;
using BridaNix.Data.Enums;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Panel;
using BridaNix.HelperClasses.Security;

namespace BridaNix.HelperClasses.Tree.Survey
{
    public class SurveyResultsByAgentNode : PanelTreeNode, IServerSideExpandableTreeNode
    {
        public override string Text
        {
            get { return GetString("@ByUser"); }
        }

        public override string ImageUrl
        {
            get { return ImagePath("ByAgent.gif"); }
        }

        public List<PanelTreeNode> GetChildren()
        {
            List<UserEntity> agents = BridaNix.Data.Caching.UserCache.GetAllAgents();

            List<PanelTreeNode> children = new List<PanelTreeNode>();
            // Children get no ID here and follow the cache's order of agents.
            foreach (UserEntity agent in agents)
                children.Add(new AgentNode(agent)
                {
                    Parent = this,
                    ContainingPage = ContainingPage,
                    ContainingTree = ContainingTree
                });

            return children;
        }

        public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
        {
            // Events for other nodes are ignored by matching the clicked node's value against this
            // ID.
            if ((string)e.Node.Value != ID)
                return;

            AddNodes(GetChildren);

            PanelTreeRadTreeViewMapper mapper = new PanelTreeRadTreeViewMapper();
            // The mapper copies the newly added children onto the Telerik node before it is marked
            // expanded.
            mapper.Map(this, e.Node, e.Node.TreeView);
            e.Node.Expanded = true;
            Expanded = e.Node.Expanded;
        }
        public void PreaddChildren()
        {
            AddNodes(GetChildren);
        }
    }
}
