namespace BridaNix.MRS.Settings.CustomFields
{
    public partial class frmFieldDefinitions
    {
        protected global::System.Web.UI.UpdatePanel ButtonUpdatePanel;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon AddFieldIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarEditIcon EditFieldIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon DeleteFieldIcon;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected global::System.Web.UI.UpdatePanel TicketAndChatUpdatePanel;
        protected global::EvbeDex.HyperControls.HyperGrid TicketAndChatHyperGrid;
    }
}
