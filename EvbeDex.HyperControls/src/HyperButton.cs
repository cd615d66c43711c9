using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// A submit button of the hyper controls' look.
    /// </summary>
    [ToolboxData("<{0}:HyperButton runat=server></{0}:HyperButton>")]
    public class HyperButton : Button
    {
        public HyperButton()
        {
            CssClass = "hbButton";
        }
    }
}
