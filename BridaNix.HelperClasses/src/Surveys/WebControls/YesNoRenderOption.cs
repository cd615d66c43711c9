/*
 * Yes/no display modes: radio button list (1) or drop-down list (2).
 */
namespace BridaNix.HelperClasses.Surveys.WebControls
{
	public enum YesNoRenderOption
	{
		RadioButtonList = 1,
		DropDownList = 2,
	}
}
