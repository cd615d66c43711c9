namespace BridaNix.MRS.Services2
{
    public partial class Default
    {
        protected global::System.Web.UI.WebControls.Literal txtDescription;
    }
}
