namespace BridaNix.MRS.Tickets.Controls
{
    public partial class CommentViewer
    {
        protected global::BridaNix.MRS.Common.Controls.WidgetContainer wigComments;
    }
}
