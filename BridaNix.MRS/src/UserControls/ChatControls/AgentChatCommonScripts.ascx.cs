using System;
using System.Web.UI;

namespace BridaNix.MRS.UserControls.ChatControls
{
    /// <summary>
    /// User control that has a common scripts for chat agents to make things like sound boards work.
    /// </summary>
    public partial class AgentChatCommonScripts : UserControl
    {
        /// <summary>
        /// Runs when the page is loaded
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
