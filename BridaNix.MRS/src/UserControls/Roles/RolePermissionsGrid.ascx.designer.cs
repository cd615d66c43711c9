namespace BridaNix.MRS.UserControls.Roles
{
    public partial class RolePermissionsGrid
    {
        protected global::System.Web.UI.WebControls.Repeater FolderPermissionsRepeater;
    }
}
