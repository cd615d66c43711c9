using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    public class PasswordSetting : TextSetting
    {
        /// <summary>
        /// Id of the text box for the validator to ensure they match.
        /// </summary>
        [DefaultValue(""), Bindable(true), Category("Appearance")]
        public string RequiredMatchField { get; set; }

        public PasswordSetting()
            : base()
        {
            // Password mode keeps the text box from echoing its value on postback, which is why
            // OnPreRender puts it back by script.
            TextBox.TextMode = TextBoxMode.Password;
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Populate the hidden password fields value to prevent re-requesting the
            // original useless password out of security and memory concerns.
            string initJs = string.Format("$('#{0}').val({1});\r\n", TextBox.ClientID, new JavaScriptSerializer().Serialize(TextBox.Text ?? string.Empty));
            // The key holds the client id so two password settings on a page each register their
            // own script.
            System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "setPword" + TextBox.ClientID, initJs, true);
            base.OnPreRender(e);
        }

        protected override void RegisterClientModules(ValidationSettings settings)
        {
            base.RegisterClientModules(settings);
            // Removing vmOptional makes the client treat the password as required even if the base
            // allowed it to be optional.
            if (settings.VMs.Contains("vmOptional"))
            {
                settings.VMs.Remove("vmOptional");
            }
            if (RequiredMatchField.HasValue())
            {
                // The match field is looked up among the same parent's children; if not found or
                // not a TextSetting, no match rule is added.
                TextSetting otherTB = this.Parent.FindControl(RequiredMatchField) as TextSetting;
                if (otherTB != null)
                {
                    settings.VMs.Add("vmMustMatch");
                    settings.VPs["vmMustMatch"] = GlobalString(otherTB.LabelResourceID);
                    settings.VPs["vmMustMatchField"] = otherTB.TextBox.ClientID;
                }
            }
        }

        /// <summary>
        /// Performs validation on the client side.
        /// </summary>
        /// <param name="validationGroup">The validation group to consider during validation</param>
        /// <param name="reason">The reason the validation failed (nonsensical if it didn't)</param>
        /// <returns>True if validation passes - false otherwise.</returns>
        public override bool Validate(string validationGroup, out string reason)
        {
            reason = String.Empty;
            // Viisbility and ReadOnly controls whether to be validated or not.  The validation
            // group controls whether validation should be group specific or not
            if (!this.Visible || this.ReadOnly || !IsInValidationGroup(validationGroup))
            {
                // We are either hidden, read only, or we don't care about validation anyway.
                // Just return true since we don't really want to check anything
                return true;
            }

            // Otherwise we are still validated like a TextSetting
            if (!base.Validate(validationGroup, out reason))
            {
                return false;
            }

            // Validate that we match..
            if (this.RequiredMatchField.HasValue())
            {
                TextSetting otherTB = this.Parent.FindControl(this.RequiredMatchField) as TextSetting;
                if (otherTB != null)
                {
                    // A mismatch fails with an empty reason.
                    if (otherTB.Text != this.Text)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
