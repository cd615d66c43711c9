using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace EvbeDex.Web.Controls
{
    /// <summary>
    /// Class to be used when Inheriting TiledItemDataBoundControl
    /// </summary>
    public class TiledItem : Control
    {
        /// <summary>
        /// Subheader markup, built only when AddSubHeader is first called.
        /// </summary>
        StringBuilder sb;

        /// <summary>
        /// Get/Set the Header Text to be displayed in ItemTemplate
        /// </summary>
        [Bindable(true)]
        [Category("Behavior")]
        [DefaultValue("")]
        public string HeaderText { get; set; }

        /// <summary>
        /// Get/Set the Body Text to be displayed in ItemTemplate
        /// </summary>        
        [Bindable(true)]
        [Category("Behavior")]
        [DefaultValue("")]
        public string BodyText { get; set; }

        /// <summary>
        /// Adds a subheader to be displayed the TiledItem
        /// </summary>
        /// <param name="subHeaderName">Name of the Subheader</param>
        /// <param name="value">Value of the Subheader</param>
        public void AddSubHeader(string subHeaderName, string value)
        {
            if (sb==null)
            {
                sb=new StringBuilder();
            }
            
            // Values are inserted as raw HTML, without encoding.
            sb.AppendFormat("<div class='TiledViewSubHeader'><div class='TiledViewSubHeaderText'>{0}:</div> {1}</div>", subHeaderName, value);
        }

        /// <summary>
        /// Renders the control
        /// </summary>
        /// <param name="output"></param>
        protected override void Render(HtmlTextWriter output)
        {
            output.Write(string.Format("<div class='TiledViewHeader'><div class='TiledViewHeaderText'>{0}</div></div>", HeaderText));
            // Subheaders are rendered before the body text.
            output.Write(string.Format("<div class='TiledViewBody'>{0}{1}</div>", sb == null ? "" : sb.ToString(), BodyText));
        }
    }
}
