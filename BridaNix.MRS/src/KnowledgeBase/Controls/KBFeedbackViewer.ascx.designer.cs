namespace BridaNix.MRS.KnowledgeBase.Controls {
    public partial class KBFeedbackViewer {
        protected global::BridaNix.MRS.Common.Controls.WidgetContainer WidgetContainer;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel lblNoItems;
    }
}
