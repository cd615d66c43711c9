/*
 * A panel tree node for survey results, with a translated caption and an image name returned as
 * is.
 */
namespace BridaNix.HelperClasses.Tree.Survey
{
    public class SurveyResultsNode : PanelTreeNode
    {
        public override string Text
        {
            get { return GetString("UserControls.PanelBarTemplates.SurveyPanel_SurveyResults"); }
        }

        public override string ImageUrl
        {
            get { return "Favorites.gif"; }
        }
    }
}
