/*
 * Code-behind for a user control whose page load does nothing.
 */
using System;
using System.Web.UI;

namespace BridaNix.MRS.Common.Controls
{
    public partial class DragDrop : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
