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

        /// <summary>
        /// The box is written unindented: Mono's writer puts its indent after the line break that
        /// opens a text area, inside the box's text, and the browser sends that back as the value.
        /// </summary>
        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            colSetting.SetRenderMethodDelegate((writer, cell) =>
            {
                int indent = writer.Indent;
                writer.Indent = 0;
                foreach (Control control in cell.Controls)
                    control.RenderControl(writer);
                writer.Indent = indent;
            });
        }
    }
}
