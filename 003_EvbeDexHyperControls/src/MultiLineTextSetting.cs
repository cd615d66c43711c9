using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// A text setting whose box takes several lines.
    /// </summary>
    [ToolboxData("<{0}:MultiLineTextSetting runat=\"server\" />")]
    public class MultiLineTextSetting : TextSetting
    {
        public MultiLineTextSetting()
        {
            TextBox.TextMode = TextBoxMode.MultiLine;
        }

        /// <summary>
        /// The number of lines the box shows.
        /// </summary>
        public int Rows
        {
            get { return TextBox.Rows; }
            set { TextBox.Rows = value; }
        }
    }
}
