namespace BridaNix.MRS.UserControls
{
    public partial class MapControl
    {
        protected global::System.Web.UI.WebControls.Panel MicrosoftCode;
        protected global::System.Web.UI.WebControls.Panel GoogleCode;
    }
}
