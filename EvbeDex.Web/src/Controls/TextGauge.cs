/*
 * Renders a WebControl that shows "-" until its client function sendData_<ID> sets its inner HTML.
 * FlashGaugeManager calls that function on timer ticks. The function name uses ID while the lookup
 * uses ClientID.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;



namespace EvbeDex.Web.Controls
{
    [
    ToolboxData("<{0}:TextGauge runat=server></{0}:TextGauge>"),
    DefaultProperty("Text")
    ]
    public class TextGauge : WebControl
    {
        protected override void RenderContents(HtmlTextWriter output)
        {
            output.Write("-");
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
            base.RenderEndTag(writer);
            writer.Write("<script type=\"text/javascript\">function sendData_" + this.ID + "(str){ document.getElementById('" + this.ClientID + "').innerHTML = str; }</script>");
        }
    }
}
