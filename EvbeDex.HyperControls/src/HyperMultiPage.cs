using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// Holds the HyperPageView pages that a HyperTabStrip switches between; the tab strip marks
    /// the page of its selected tab, and each page view hides itself unless selected.
    /// </summary>
    [ToolboxData("<{0}:HyperMultiPage runat=server></{0}:HyperMultiPage>")]
    [ToolboxBitmap(typeof(System.Web.UI.WebControls.Image))]
    [ParseChildren(false), PersistChildren(true)]
    public class HyperMultiPage : WebControl
    {
        public HyperMultiPage() : base(HtmlTextWriterTag.Div)
        {
        }
    }
}
