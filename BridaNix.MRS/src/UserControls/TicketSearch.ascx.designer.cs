namespace BridaNix.MRS.UserControls
{
    public partial class TicketSearch
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.Panel KBInterface;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
        protected global::EvbeDex.Web.Controls.HyperTextBox SearchBox;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SearchKBIcon;
        protected global::System.Web.UI.WebControls.PlaceHolder ResultsPlaceholder;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl NoResultsDiv;
        protected global::System.Web.UI.WebControls.Label KBSearchNoResults;
    }
}
