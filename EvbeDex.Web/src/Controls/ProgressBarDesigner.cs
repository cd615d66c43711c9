/*
 * Builds the static HTML preview shown for a ProgressBar at design time from the control's current
 * properties. Without a bar image it draws a one-row table of CellCount cells and colours the
 * leading cells up to Percentage. With an image it stretches that image to the completed share of
 * the width. A non-empty BorderColor wraps either form in an outer table with one pixel of
 * padding.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Security.Permissions;


namespace EvbeDex.Web.Controls
    {
    /// <summary>
    /// Designer class controller for ProgressBar
    /// </summary>
    public class ProgressBarDesigner : ControlDesigner
        {
        /// <summary>
        /// Return fake HTML to show what a progress bar would look like
        /// </summary>
        /// <returns></returns>
        public override string GetDesignTimeHtml()
            {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Component is the ProgressBar being designed; the cast fails for any other control
            // type.
            ProgressBar PB = (ProgressBar)Component;
            // The opening border table here and its closing tags at the end use the same test, so
            // both appear or neither does.
            if (PB.BorderColor != System.Drawing.Color.Empty)
                sb.AppendFormat("<table border='0' cellspacing='0' cellpadding='1' bgColor='{0}'><tr><td>",System.Drawing.ColorTranslator.ToHtml(PB.BorderColor));
            if (PB.BarImageUrl.Length == 0)
                {
                sb.AppendFormat("<table border='0' cellspacing='0' cellpadding='0' height='{0}' bgColor='{1}'><tr>", PB.Height, System.Drawing.ColorTranslator.ToHtml(PB.BackColor));
                // Each cell gets an equal, truncated share of the width: a width of 205 with 10
                // cells gives cells 20 wide.
                int Width = (int)(PB.Width.Value/PB.CellCount);
                int Percent = 0;
                int Percentage_ActPer = PB.PercentageStep;
                string NoSpce = "";
                for (int i = 0; i < PB.CellCount; i++)
                    {
                    string PBInactColor = "";
                    // Cell i is coloured when i * PercentageStep is below Percentage. With step 10
                    // and percentage 35, cells 0 to 3 (0, 10, 20, 30) take ForeColor and the rest
                    // show BackColor.
                    if (Percent < PB.Percentage)
                        PBInactColor = " bgColor='" + System.Drawing.ColorTranslator.ToHtml(PB.ForeColor) + "'";
                    // Only the first cell carries the height and, for a percentage width, the
                    // percent sign.
                    if (i == 0)
                        sb.Append("<td height='" + PB.Height + "' width='" + Width + (PB.Width.Type == UnitType.Percentage ? "%" : "") + "'" + PBInactColor + ">" + NoSpce + "</td>");
                    else
                        sb.Append("<td width='" + Width + "'" + PBInactColor + ">" + NoSpce + "</td>");
                    Percent = Percent + Percentage_ActPer;
                    }
                sb.Append("</tr></table>");
                }
            else
                {
                // For example 40 percent of a width of 250 gives an image 100 pixels wide; any
                // fraction is truncated.
                double iA = (PB.Percentage / 100.0) * PB.Width.Value;
                int pbWidthOfImage = (int)iA;
                sb.Append("<table border='0' cellpadding='0' cellSpacing='0' bgColor='" + System.Drawing.ColorTranslator.ToHtml(PB.BackColor) + "'><tr><td width='" + PB.Width + "'>");
                sb.Append("<img src='" + PB.BarImageUrl + "' width='" + pbWidthOfImage + "' height='" + PB.Height + "'>");
                sb.Append("</td></tr></table>");
                }
            if (PB.BorderColor != System.Drawing.Color.Empty)
                sb.Append("</td></tr></table>");

            return sb.ToString();
            }
        }
    }
