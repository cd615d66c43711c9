using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
    /// <summary>
    /// A progress bar drawn as a row of cells, each standing for PercentageStep percent and
    /// coloured with ForeColor while the running total is below Percentage; or, with a
    /// BarImageUrl, that image stretched to Percentage of the width. A BorderColor wraps it in a
    /// one-pixel frame.
    /// </summary>
    [Designer(typeof(ProgressBarDesigner))]
    [ToolboxData("<{0}:ProgressBar runat=server></{0}:ProgressBar>")]
    public class ProgressBar : WebControl
    {
        public ProgressBar()
        {
            CellCount = 10;
            PercentageStep = 10;
            BarImageUrl = "";
        }

        [Bindable(true), Category("Appearance"), DefaultValue(0)]
        public int Percentage
        {
            get { return (int)(ViewState["Percentage"] ?? 0); }
            set { ViewState["Percentage"] = value; }
        }

        [Bindable(true), Category("Appearance"), DefaultValue(10)]
        public int CellCount { get; set; }

        [Bindable(true), Category("Appearance"), DefaultValue(10)]
        public int PercentageStep { get; set; }

        [Bindable(true), Category("Appearance"), DefaultValue("")]
        public string BarImageUrl { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder sb = new StringBuilder();
            bool border = BorderColor != Color.Empty;
            if (border)
                sb.AppendFormat("<table id='{0}' border='0' cellspacing='0' cellpadding='1' bgColor='{1}'><tr><td>", ClientID, ColorTranslator.ToHtml(BorderColor));
            if (BarImageUrl.Length == 0)
            {
                sb.AppendFormat("<table{0} border='0' cellspacing='0' cellpadding='0' height='{1}' bgColor='{2}'><tr>", border ? "" : " id='" + ClientID + "'", Height, ColorTranslator.ToHtml(BackColor));
                int width = CellCount > 0 ? (int)(Width.Value / CellCount) : 0;
                string unit = Width.Type == UnitType.Percentage ? "%" : "";
                for (int i = 0, total = 0; i < CellCount; i++, total += PercentageStep)
                    sb.AppendFormat("<td width='{0}{1}'{2}></td>", width, unit, total < Percentage ? " bgColor='" + ColorTranslator.ToHtml(ForeColor) + "'" : "");
                sb.Append("</tr></table>");
            }
            else
            {
                sb.AppendFormat("<table{0} border='0' cellpadding='0' cellspacing='0' bgColor='{1}'><tr><td width='{2}'>", border ? "" : " id='" + ClientID + "'", ColorTranslator.ToHtml(BackColor), Width);
                sb.AppendFormat("<img src='{0}' width='{1}' height='{2}' alt='' />", ResolveUrl(BarImageUrl), (int)(Percentage / 100.0 * Width.Value), Height);
                sb.Append("</td></tr></table>");
            }
            if (border)
                sb.Append("</td></tr></table>");
            writer.Write(sb.ToString());
        }
    }
}
