using System;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// A settings control that can be inherited from for easy creation of new settings that
    /// have similar layouts/styles
    /// </summary>
    public class ExtensibleSetting : BaseSetting
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Assign control classes
            foreach (TableCell cell in Controls)
                cell.CssClass += " Setting";

            // Runs after the class loop, so the label cell added here does not get " Setting".
            CreateControls();
            _initialized = true;
        }

        protected override void CreateControls()
        {
            if (!ShowLabelColumn)
                return;
            colLabel.ID = ID + "_Label";
            colLabel.CssClass = DontApplyFixed ? "Indent" : "Indent Fixed";
            // A width of 0 means no fixed pixel width is set.
            if (FixedLabelWidth != 0)
                colLabel.Width = new Unit(FixedLabelWidth, UnitType.Pixel);
            colLabel.Text = this.GlobalString(LabelResourceID);

            // Inserted at index 0 so the label is the first cell.
            Controls.AddAt(0, colLabel);
        }

        /// <summary>
        /// Gets/Sets the text property
        /// </summary>
        public String Text
        {
            get { return colLabel.Text; }
            set { colLabel.Text = value; }
        }

        /// <summary>
        /// Gets/Sets whether not to display the fixed width label (usually set when
        /// another control needs to encapsulate it's placement
        /// </summary>
        [Category("Appearance"), DefaultValue(false)]
        [System.ComponentModel.Bindable(true)]
        public bool DontApplyFixed
        {
            get;
            set;
        }

        [System.ComponentModel.Bindable(true), System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(0)]
        public int FixedLabelWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Does nothing. Too complex to try and figure out which focus to assign.
        /// </summary>
        public override void Focus() { }

        protected override void Render(HtmlTextWriter writer)
        {
            // Hides the label cell when the label column is turned off.
            if (!ShowLabelColumn)
                colLabel.Visible = ShowLabelColumn;
            base.Render(writer);
        }

        /// <summary>
        /// Determines whether or not the setting is valid
        /// </summary>
        public override bool Validate(string validationGroup, out string reason)
        {
            reason = String.Empty;
            // Always returns true with an empty reason.
            return (Visible && !ReadOnly && IsInValidationGroup(validationGroup)) || true;
        }

        /// <summary>
        /// Registers client modules in the validation settings
        /// </summary>
        /// <param name="settings"></param>
        protected override void RegisterClientModules(ValidationSettings settings)
        {
        }
    }
}
