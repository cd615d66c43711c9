using BridaNix.Data;

namespace BridaNix.HelperClasses.Tree.Survey
{
    /// <summary>
    /// A node for the survey results of one agent.
    /// </summary>
    public class AgentNode : PanelTreeNode, INavigableTreeNode
    {
        private readonly UserEntity agent;

        public AgentNode(UserEntity agent)
        {
            this.agent = agent;
        }

        public override string Text
        {
            get { return agent.DisplayName; }
        }

        public override string ImageUrl
        {
            get { return ImagePath("Agent.gif"); }
        }

        public NodeContextBase GetContext()
        {
            return new SurveyNodeContext(SurveyLevel.Agent, agent.UserID);
        }
    }
}
