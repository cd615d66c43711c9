namespace BridaNix.MRS.About {
    public partial class About {
        protected global::System.Web.UI.WebControls.HyperLink SiteLink;
        protected global::System.Web.UI.WebControls.Literal ProductNameAndVersion;
        protected global::System.Web.UI.WebControls.Literal Copy1;
    }
}
