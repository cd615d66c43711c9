namespace BridaNix.MRS.KnowledgeBase.Controls {
    public partial class KBCommentViewer {
        protected global::BridaNix.MRS.Common.Controls.WidgetContainer WidgetContainer;
    }
}
