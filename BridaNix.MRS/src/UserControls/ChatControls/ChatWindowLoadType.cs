/*
 * Lists the three ways the chat window control can be loaded: the initial popup, an agent's chat
 * window, or an agent preview.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.HelperClasses;
using BridaNix.MRS.Chat;
using BridaNix.MRS.HelperClasses;

using EvbeDex.HyperControls;
namespace BridaNix.MRS.UserControls.ChatControls
{
    public enum ChatWindowLoadType
    {
        InitialPopup,
        AgentChatWindow,
        AgentPreview
    }

}
