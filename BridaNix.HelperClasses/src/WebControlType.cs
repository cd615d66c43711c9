/*
 * Five web control kinds, numbered 1 to 5, ending with Hidden.
 */
namespace BridaNix.HelperClasses
{
	public enum WebControlType
    {
        Label = 1,
        TextBox = 2,
        DropDownList = 3,
        RadioButton = 4,
        Hidden = 5
    }
}
