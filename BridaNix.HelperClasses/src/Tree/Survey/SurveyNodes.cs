/*
 * Represents surveys and the agent groups under them in the survey tree. A survey node is a leaf
 * that links to the breakdown page for its survey and supplies a Survey-level SurveyNodeContext
 * keyed by the survey definition ID. A group node supplies a Group-level context keyed by the
 * group ID. When a group node is expanded on the server or pre-populated, it lists the group's
 * users as agent nodes.
 */
namespace BridaNix.HelperClasses.Tree.Survey
{
    using System.Collections.Generic;
    using System.Linq;
    using BridaNix.Data;
    using BridaNix.Data.Caching;
    using Telerik.Web.UI;

    /// <summary>
    /// A node representing a particular Survey.
    /// </summary>
    public class SurveyNode : PanelTreeNode, INavigableTreeNode
    {
        private readonly SurveyDefinitionEntity survey;

        /// <summary>
        /// Creates a new instance of <see cref="SurveyNode"/>
        /// </summary>
        /// <param name="survey">The <see cref="SurveyDefinitionEntity"/> that this Node represents.</param>
        public SurveyNode(SurveyDefinitionEntity survey)
        {
            this.survey = survey;
        }

        public override string Text
        {
            get { return survey.SurveyName; }
        }

        public override string ImageUrl
        {
            get { return ImagePath("ArticleDraft.gif"); }
        }

        public override string NavigateUrl
        {
            // Keeps the %VPath% token in the string and puts the survey ID in the s parameter;
            // survey ID 12 gives %VPath%/Settings/frmSurveyBreakdown.aspx?s=12.
            get { return string.Format("%VPath%/Settings/frmSurveyBreakdown.aspx?s={0}", survey.SurveyDefinitionID); }
        }

        public NodeContextBase GetContext()
        {
            return new SurveyNodeContext(SurveyLevel.Survey, survey.SurveyDefinitionID);
        }
    }

    /// <summary>
    /// A node representing a Group in the survey tree.
    /// </summary>
    public class SurveyGroupNode : PanelTreeNode, IServerSideExpandableTreeNode, INavigableTreeNode
    {
        private readonly GroupEntity group;

        /// <summary>
        /// Creates a new instance of <see cref="SurveyGroupNode"/>
        /// </summary>
        /// <param name="group">The <see cref="GroupEntity"/> that this Node represents</param>
        public SurveyGroupNode(GroupEntity group)
        {
            this.group = group;
        }

        #region IServerSideExpandableTreeNode Members

        /// <summary>
        /// Rebuilt on each call from the user cache. Agent nodes are created without parent, tree,
        /// page or ID being set here.
        /// </summary>
        public List<PanelTreeNode> GetChildren()
        {
            List<PanelTreeNode> list = new List<PanelTreeNode>();

            // Add Agent Nodes
            List<UserEntity> agents = UserCache.GetByGroup(group.GroupID).OrderBy(a => a.UserName).ToList();
            foreach (UserEntity agent in agents)
            {
                list.Add(new AgentNode(agent));
            }

            return list;
        }

        public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
        {
            // Ignores expand events raised for other nodes by comparing the client node's value
            // with this node's ID.
            if (e.Node.Value != ID)
            {
                return;
            }

            AddNodes(GetChildren);

            PanelTreeRadTreeViewMapper mapper = new PanelTreeRadTreeViewMapper();
            // Maps the new agent children onto the client node, then marks both the client and
            // panel nodes as expanded.
            mapper.Map(this, e.Node, e.Node.TreeView);
            e.Node.Expanded = true;
            Expanded = e.Node.Expanded;
        }

        /// <summary>
        /// Adds the agent children up front, using the same builder as server-side expansion.
        /// </summary>
        public void PreaddChildren()
        {
            AddNodes(GetChildren);
        }

        #endregion

        public override string Text
        {
            get { return group.GroupName; }
        }

        public override string ImageUrl
        {
            get { return ImagePath("Department.gif"); }
        }

        public NodeContextBase GetContext()
        {
            return new SurveyNodeContext(SurveyLevel.Group, group.GroupID);
        }
    }
}
