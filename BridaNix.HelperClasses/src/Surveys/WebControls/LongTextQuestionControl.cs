/*
 * Text question control set up as a multiline box, three rows tall and 45 wide.
 */
namespace BridaNix.HelperClasses.Surveys.WebControls
{
    public class LongTextQuestionControl : TextQuestionControl
	{
		public LongTextQuestionControl() : base()
		{
			Multiline = true;
			TextBoxWidth = 45;
			textBox.Rows = 3;
		}
	}
}
