/*
 * Drop-down that lists the role permission types in a fixed order, each item's value being the
 * enum's integer. Value converts the selection to and from the enum.
 */
using Strings = BridaNix.Data.Strings.UserControls.Common.RolePermissionDropDown;

namespace BridaNix.MRS.UserControls
{
    using System.Web.UI.WebControls;
    using BridaNix.Data.Enums;
	
    /// <summary>
    /// Drop-down for choosing which kind of user a permission applies to
    /// </summary>
    public class RolePermissionDropDown : DropDownList
    {

        #region Public Properties

	    public RolePermissionTypes Value
	    {
	        get
	        {
	            int val;
	            // An empty or non-numeric selection falls back to Anonymous.
	            if (int.TryParse(this.SelectedValue, out val))
	                return (RolePermissionTypes) val;
	            return RolePermissionTypes.Anonymous;
	        }
	        set
	        {
                // The integer string must match an existing item, and items exist only after
                // OnInit has added them.
                this.SelectedValue = ((int)value).ToString();
	        }
	    }
        #endregion

        /// <summary>
        /// Initialize the items
        /// </summary>
        protected override void OnInit(System.EventArgs e)
        {
            // The base call runs before the items are added.
            base.OnInit(e);
            this.Items.Add(Strings.Anonymous, (int)RolePermissionTypes.Anonymous);
            this.Items.Add(Strings.Registered, (int)RolePermissionTypes.RegisteredUsers);
            this.Items.Add(Strings.Verified, (int)RolePermissionTypes.VerifiedUsers);
            this.Items.Add(Strings.Agents, (int)RolePermissionTypes.Agents);
            this.Items.Add(Strings.SystemAdmins, (int)RolePermissionTypes.SystemAdmins);
            this.Items.Add(Strings.Nobody, (int)RolePermissionTypes.Nobody);
        }
    }
}
