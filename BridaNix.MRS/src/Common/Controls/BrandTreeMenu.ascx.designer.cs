namespace BridaNix.MRS.Common.Controls
{
	public partial class BrandTreeMenu
	{
		protected global::System.Web.UI.UpdatePanel up1;

		protected global::System.Web.UI.WebControls.DropDownList ddlBrands;
	}
}
