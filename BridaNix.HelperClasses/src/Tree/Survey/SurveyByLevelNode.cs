/*
 * Two survey tree nodes: a folder node that shows a localized label and icon, and a results node
 * that keeps a survey level and an optional division from construction and passes them to each
 * survey context it creates.
 */
namespace BridaNix.HelperClasses.Tree.Survey
{
    /// <summary> Top level folder for navigating surveys by public, writable, readable permissions. </summary>
    public class SurveyByLevelNode : PanelTreeNode
    {
        public override string Text
        {
            get { return GetString("@ByLevel"); }
        }

        public override string ImageUrl
        {
            get { return ImagePath("AllArticles.gif"); }
        }

        /// <summary>
        /// Unlike SpoolRootNode, this constructor calls no AddNodes, so it adds no children here.
        /// </summary>
        public SurveyByLevelNode()
        {
        }
    }

    public class AllResultsNode : PanelTreeNode, INavigableTreeNode
    {
        private readonly SurveyLevel level;
        private readonly int? divisionId;

        public AllResultsNode(SurveyLevel level, int? divisionId)
        {
            this.level = level;
            this.divisionId = divisionId;
        }

        /// <summary>
        /// A new context is built on every call; a null divisionId is passed through unchanged.
        /// </summary>
        public NodeContextBase GetContext()
        {
            return new SurveyNodeContext(level, divisionId);
        }

        public override string Text
        {
            get { return GetString("@AllResults"); }
        }

        public override string ImageUrl
        {
            get { return ImagePath("AllArticles.gif"); }
        }
    }
}
