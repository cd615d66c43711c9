/*
 * Two text boxes for the first and last address of a range, separated by " - ". Client-side
 * checking uses the "vmIP" and "vmIPRange" modules, with the second box's ClientID given to the
 * range module. Server-side Validate checks each box in turn, and HasIP reports whether both hold
 * IPv4 addresses.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Net;
using EvbeDex.HyperControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// Setting that holds a range of two IP addresses.
    /// </summary>
    public class IPSettingRange : TextSetting
    {
        /// <summary>
        /// Provides access to the second text box control for this setting.
        /// </summary>
        public TextBox TextBox2 = new TextBox();

        /// <summary>
        /// Create a new <see cref="IPSettingRange"/>.
        /// </summary>
        public IPSettingRange()
            : base()
        {
            Columns = 15;
            TextBox2.Columns = 15;
        }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        public string Text2
        {
            get { return TextBox2.Text; }
            set { TextBox2.Text = value; }
        }

        protected override void RegisterClientModules(ValidationSettings settings)
        {
            base.RegisterClientModules(settings);
            settings.VMs.Add("vmIP");
            settings.VMs.Add("vmIPRange");
            // Passes the second box's client id as the range module's parameter, so the client
            // check can read both boxes.
            settings.VPs["vmIPRange"] = TextBox2.ClientID;
        }
        
        protected override void CreateControls()
        {
            base.CreateControls();
            // Whatever the base placed in colSetting is removed, and the cell is rebuilt with the
            // two boxes, the separator and the optional right-hand labels.
            colSetting.Controls.Clear();
            colSetting.Controls.Add(TextBox);
            colSetting.Controls.Add(new LiteralControl(" - "));
            TextBox2.ID = this.ID + "_SettingText2";
            TextBox2.CssClass = "text";
            colSetting.Controls.Add(TextBox2);
            if (RightLabelResourceID.HasValue())
                colSetting.Controls.Add(new LiteralControl(" " + GlobalString(RightLabelResourceID)));
            if (RightLabelResourceID2.HasValue())
                colSetting.Controls.Add(new LiteralControl(" " + GlobalString(RightLabelResourceID2)));
        }

        public bool HasIP()
        {
            IPAddress address;
            if (this.TextBox.Text.Split('.').Length == 4 && IPAddress.TryParse(this.TextBox.Text, out address))
            {
                if (TextBox2.Text.Split('.').Length == 4 && IPAddress.TryParse(TextBox2.Text, out address))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Validates the fields, ensuring the first is an IP address and second one is empty or another IP
        /// </summary>
        /// <param name="validationGroup"></param>
        /// <param name="reason">Error message if there is a problem with the validation.</param>
        /// <returns></returns>
        public override bool Validate(string validationGroup, out string reason)
        {
            reason = string.Empty;
            if (!Visible || ReadOnly || !IsInValidationGroup(validationGroup))
                return true;
            if (!base.Validate(validationGroup, out reason))
                return false;
            IPAddress address;
            // An empty first box is skipped unless RequiresValue is set; otherwise it must split
            // into four parts and parse.
            if (RequiresValue || !TextBox.Text.IsNullOrEmpty())
            {
                if (this.TextBox.Text.Split('.').Length != 4 || !IPAddress.TryParse(this.TextBox.Text, out address))
                {
                    reason = string.Format(GlobalString("@Validation_IP"), GlobalString(LabelResourceID));
                    return false;
                }
            }
            // The second box follows the same rule, so with RequiresValue set it must hold an
            // address too; both failures give the same message with the setting's label.
            if (RequiresValue || !TextBox2.Text.IsNullOrEmpty())
            {
                if (TextBox2.Text.Split('.').Length != 4 || !IPAddress.TryParse(TextBox2.Text, out address))
                {
                    reason = string.Format(GlobalString("@Validation_IP"), GlobalString(LabelResourceID));
                    return false;
                }
            }
            return true;
        }
    }

}
