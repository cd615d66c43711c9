/*
 * A drop-down setting that offers six role permission choices and exposes the selection as a
 * RolePermissionTypes value. OnInit adds the items after the base initialisation, storing each
 * enum member's integer as the item value. The Value property converts between that integer text
 * and the enum in both directions.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.Data.Enums;
using EvbeDex;
using EvbeDex.Web;
using BridaNix.HelperClasses;
using Strings = BridaNix.Data.Strings;

namespace BridaNix.MRS.UserControls
{
    /// <summary>
    /// Drop down setting for choosing a role permission
    /// </summary>
    public class RolePermissionSetting : DropDownSetting
    {
        /// <summary>
        /// The selected role permission
        /// </summary>
        public RolePermissionTypes Value
        {
            get
            {
                int pid;
                // A selected value that does not parse as an int falls back to Anonymous; a parsed
                // number is cast to the enum without checking that it is one of the listed
                // members.
                return int.TryParse(base.SelectedValue, out pid) ? (RolePermissionTypes)pid : RolePermissionTypes.Anonymous;
            }
            // Writes the enum's integer as text, the same form the items added in OnInit use for
            // their values.
            set { base.SelectedValue = ((int)value).ToString(); } 
        }

        /// <summary>
        /// Fills the list with the role permission choices
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // These calls set the order the choices appear in.
            Items.Add(Strings.UserControls.Common.RolePermissionDropDown.Anonymous, (int)RolePermissionTypes.Anonymous);
            Items.Add(Strings.UserControls.Common.RolePermissionDropDown.Registered, (int)RolePermissionTypes.RegisteredUsers);
            Items.Add(Strings.UserControls.Common.RolePermissionDropDown.Verified, (int)RolePermissionTypes.VerifiedUsers);
            Items.Add(Strings.UserControls.Common.RolePermissionDropDown.Agents, (int)RolePermissionTypes.Agents);
            Items.Add(Strings.UserControls.Common.RolePermissionDropDown.SystemAdmins, (int)RolePermissionTypes.SystemAdmins);
            Items.Add(Strings.UserControls.Common.RolePermissionDropDown.Nobody, (int)RolePermissionTypes.Nobody);
        }
    }
}
