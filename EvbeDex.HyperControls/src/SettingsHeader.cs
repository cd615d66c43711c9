/*
 * Setting row that shows only a label spanning both columns, styled by Mode. With no input, Focus
 * does nothing, Validate always succeeds and no client modules are registered.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;


namespace EvbeDex.HyperControls
{
    public class SettingsHeader : BaseSetting
    {
        /// <summary>
        /// Each mode maps to a CSS class on the label in CreateControls.
        /// </summary>
        public enum Modes
        {
            BoldBlueUnderlined,
            BoldAndBlue,
            RegularText,
            BoldText,
            RegularTextNoIndent
        }

        [Category("Behavior")]
        [Bindable(true)]
        [DefaultValue(Modes.BoldBlueUnderlined)]
        public Modes Mode { get; set; }

        public string Text { get { return colLabel.Text; } set { colLabel.Text = value; } }

        protected override void CreateControls()
        {
            colLabel.ID = this.ID + "_Label";
            // Example: the default BoldBlueUnderlined, also the enum's zero value, gives "Header
            // LinedHeader"; BoldText gives only "Indent".
            switch (Mode)
            {
                case Modes.BoldAndBlue:
                    colLabel.CssClass = "Header";
                    break;
                case Modes.BoldBlueUnderlined:
                    colLabel.CssClass = "Header LinedHeader";
                    break;
                case Modes.RegularText:
                    colLabel.CssClass = "Setting Indent";
                    break;
                case Modes.RegularTextNoIndent:
                    colLabel.CssClass = "Setting";
                    break;
                case Modes.BoldText:
                    colLabel.CssClass = "Indent";
                    break;
            }
            colLabel.ColumnSpan = 2;
            // The resource string takes precedence over LabelText; either overwrites any text
            // placed in the label through Text before the controls were created.
            if (LabelResourceID.HasValue())
                colLabel.Text = GlobalString(LabelResourceID);
            else
                colLabel.Text = LabelText;
            Controls.Add(colLabel);
        }

        public override void Focus() // Overridden because there is nothing to move "focus" to
        {
            
        }

        public override bool Validate(string validationGroup, out string reason)
        {
            reason = string.Empty;
            // Always valid, whatever the validation group.
            return true;
        }

        protected override void RegisterClientModules(ValidationSettings settings)
        {
            
                                                   // Does nothing, as there is no validation for this setting.
        }
    }

}
