/*
 * Tree node that links to the survey settings page, taking its text from a localized string
 * resource and using a fixed image.
 */
using BridaNix.HelperClasses.Tree;

namespace BridaNix.HelperClasses.Tree.Survey
{
    public class AllSurveysNode : PanelTreeNode
    {
        public override string Text { get { return GetString("UserControls.PanelBarTemplates.SurveyPanel_AllSurveys"); } }
        public override string ImageUrl { get { return ImagePath("AllArticles.gif"); } }
        public override string NavigateUrl { get { return "%VPath%/Settings/frmSurveys.aspx"; } }
    }
}
