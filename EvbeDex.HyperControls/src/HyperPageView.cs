/*
 * Renders one page as a div carrying its ClientID and CssClass around its child content. A page
 * shows only when Selected is set; every other page is written hidden with display:none.
 */
using System.Web.UI.WebControls;
using System.Drawing;
using System.Web.UI;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// One page of data in a multiview
    /// </summary>
    [ToolboxData("<{0}:HyperPageView runat=server></{0}:HyperPageView>")]
    [ToolboxBitmap(typeof(System.Web.UI.WebControls.Image))]
    [ParseChildren(false), PersistChildren(true)]
    public class HyperPageView : WebControl
    {
        #region Properties
        internal bool Selected { get; set; }
        #endregion

        protected override void Render(HtmlTextWriter writer)
        {
            if (Selected)
            {
                writer.WriteLine("<div id='{0}' class='{1}' >", ClientID, this.CssClass);
            }
            else
            {
                // Unselected pages still render their full child content, only hidden, so that
                // markup remains in the page.
                writer.WriteLine("<div id='{0}' class='{1}' style='display:none'>", ClientID, this.CssClass);
            }
            writer.Indent++;
            base.Render(writer);
            writer.Indent--;
            writer.WriteLine("</div>");
        }
    }
}
