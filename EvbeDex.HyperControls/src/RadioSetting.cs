/*
 * A setting that adds one RadioButton to the base setting's column; its Checked, AutoPostBack,
 * GroupName and Text properties read and write that button directly, so they work before or after
 * the controls are created.
 */
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace EvbeDex.HyperControls
{
	public class RadioSetting: BaseSetting
	{
		public RadioButton RadioButton { get; private set; }

		public RadioSetting()
		{
			RadioButton = new RadioButton();
		}

		[Category("Behavior")]
		[Bindable(true)]
		[DefaultValue("")]
		public string RadioButtonResourceID { get; set; }


		[DefaultValue("")]
		[Category("Appearance")]
		[Bindable(true)]
		public bool Checked
		{
			get { return RadioButton.Checked; }
			set { RadioButton.Checked = value; }
		}


		[DefaultValue("")]
		[Bindable(true)]
		[Category("Appearance")]
		public bool AutoPostBack
		{
			get { return RadioButton.AutoPostBack; }
			set { RadioButton.AutoPostBack = value; }
		}


		[Category("Appearance")]
		[Bindable(true)]
		[DefaultValue("")]
		public string GroupName
		{
			get { return RadioButton.GroupName; }
			set { RadioButton.GroupName = value; }
		}



		[DefaultValue("")]
		[Bindable(true)]
		[Category("Appearance")]
		public string Text
		{
			get { return RadioButton.Text; }
			set { RadioButton.Text = value; }
		}


		protected override void CreateControls()
		{
			base.CreateControls();
			RadioButton.ID = ID + "_SettingRadio";
			// A resource ID overrides any Text set earlier.
			if (RadioButtonResourceID.HasValue()) 
				RadioButton.Text = GlobalString(RadioButtonResourceID);
			colSetting.Controls.Add(RadioButton);
		}

		public override void Focus()
		{
			RadioButton.Focus();
		}


		/// <summary>
		/// Returns true with an empty reason in every case, so this setting never blocks
		/// validation.
		/// </summary>
		public override bool Validate(string validationGroup, out string reason)
		{
			reason = string.Empty;
			if (Visible && !ReadOnly && IsInValidationGroup(validationGroup))
				return true;
			else
				return true;
		}

		/// <summary>
		/// Left empty and without a base call, so no client-side validation modules are registered.
		/// </summary>
		protected override void RegisterClientModules(ValidationSettings settings)
		{

		}
	}

}
