/*
 * Wraps a CheckBoxList as a setting control. CreateControls adds the list and a read-only label to
 * colSetting, and the Items and Repeat* properties read and write straight through to the list. At
 * render time ReadOnly decides which of the two is visible. OnPreRender gives the list a CSS class
 * when it uses flow layout.
 */
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    [System.Web.UI.ToolboxData("<{0}:TextSetting runat=\"server\" />")]
    public class CheckBoxListSetting : BaseSetting
    {
        /// <summary>
        /// Public field. Items, RepeatColumns, RepeatLayout and RepeatDirection all forward to this
        /// list, so they hold no state of their own.
        /// </summary>
        public CheckBoxList CheckBoxList = new CheckBoxList();

        [System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Bindable(true)]
        public ListItemCollection Items
		{
			get { return CheckBoxList.Items; }
		}

		[System.ComponentModel.Category("Appearance"), System.ComponentModel.Bindable(true), System.ComponentModel.DefaultValue(1)]
		public int RepeatColumns
		{
			get { return CheckBoxList.RepeatColumns; }
			set { CheckBoxList.RepeatColumns = value; }
		}

		[System.ComponentModel.Category("Appearance"), System.ComponentModel.Bindable(true), System.ComponentModel.DefaultValue(RepeatLayout.Flow)]
		public RepeatLayout RepeatLayout
		{
			get { return CheckBoxList.RepeatLayout; }
			set { CheckBoxList.RepeatLayout = value; }
		}

		[System.ComponentModel.Category("Appearance"), System.ComponentModel.Bindable(true), System.ComponentModel.DefaultValue(RepeatDirection.Vertical)]
		public RepeatDirection RepeatDirection
		{
			get { return CheckBoxList.RepeatDirection; }
			set { CheckBoxList.RepeatDirection = value; }
		}

        public Label LabelForReadOnlyMode = new Label();

        protected override void CreateControls()
        {
            base.CreateControls();

            // Child IDs are built from this control's ID, e.g. an ID of "Colors" gives
            // "Colors_SettingCheckBox", so settings with distinct IDs get distinct child IDs.
            CheckBoxList.ID = this.ID + "_SettingCheckBox";
            colSetting.Controls.Add(CheckBoxList);

            // The label gets a parallel ID such as "Colors_ReadOnlyLabel"; its text is not set
            // here.
            LabelForReadOnlyMode.ID = this.ID + "_ReadOnlyLabel";
            colSetting.Controls.Add(LabelForReadOnlyMode);
        }

        public override void Focus()
        {
            base.Focus();

            CheckBoxList.Focus();
        }

        public override bool Validate(string validationGroup, out string reason)
        {
            reason = "";
            return (Visible && !ReadOnly && IsInValidationGroup(validationGroup)) || true;
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			// Set a CSS class if flow layout
			if (CheckBoxList.RepeatLayout == RepeatLayout.Flow)
				CheckBoxList.CssClass = "CheckboxList";

			base.OnPreRender(e);
		}

		protected override void Render(System.Web.UI.HtmlTextWriter output)
        {
            // Exactly one of the list and the label is shown, chosen at render time, so a ReadOnly
            // change made late in the page cycle still takes effect.
            CheckBoxList.Visible = !ReadOnly;
            LabelForReadOnlyMode.Visible = ReadOnly;

            base.Render(output);
        }

        protected override void RegisterClientModules(ValidationSettings settings)
        {
            // Points client-side validation at the rendered list's client ID rather than at this
            // wrapper.
            settings.vcID = CheckBoxList.ClientID;
        }
    }
}
