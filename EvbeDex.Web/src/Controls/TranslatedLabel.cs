/*
 * A Label subclass with no added members, offered to the designer toolbox.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
    [ToolboxData("<{0}:TranslatedLabel runat=\"server\" />")]
    public class TranslatedLabel : Label
    {
    }
}
