namespace BridaNix.HelperClasses.Surveys
{
	/// <summary>
	/// Values start at 1, so 0 matches no render option.
	/// </summary>
	public enum ChooseOneRenderOption
	{
		/// <summary>
		/// Use a list of radio buttons to show the options.
		/// </summary>
		RadioButtonList = 1,
		/// <summary>
		/// Use a combo box to show the options.
		/// </summary>
		DropDownList = 2,
	}
}
