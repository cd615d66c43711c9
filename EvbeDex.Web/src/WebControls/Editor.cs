using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.WebControls
{
    /// <summary>
    /// A multi-line editor whose text is posted back with the form. When the page names
    /// a preview element and a hidden field, typing copies the text into both.
    /// </summary>
    [ToolboxData("<{0}:Editor runat=server></{0}:Editor>")]
    public class Editor : TextBox
    {
        public Editor()
        {
            TextMode = TextBoxMode.MultiLine;
        }

        /// <summary>
        /// Client ID of the element that shows the text as typed.
        /// </summary>
        public string CodePreivewID { get; set; }

        /// <summary>
        /// Client ID of the hidden field that carries the text.
        /// </summary>
        public string CodePreviewHiddenID { get; set; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            string script = string.Empty;
            if (!string.IsNullOrEmpty(CodePreviewHiddenID))
                script += string.Format("document.getElementById('{0}').value = this.value;", HttpUtility.JavaScriptStringEncode(CodePreviewHiddenID));
            if (!string.IsNullOrEmpty(CodePreivewID))
                script += string.Format("document.getElementById('{0}').textContent = this.value;", HttpUtility.JavaScriptStringEncode(CodePreivewID));
            if (script.Length > 0)
                writer.AddAttribute("oninput", script);
            base.AddAttributesToRender(writer);
        }
    }
}
