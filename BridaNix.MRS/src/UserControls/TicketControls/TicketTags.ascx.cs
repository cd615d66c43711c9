/*
 * A user control whose load handler is empty, so it adds no server-side behaviour of its own.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using BridaNix.Data;
using BridaNix.Data.Caching;


namespace BridaNix.MRS.UserControls.TicketControls
{
    public class TicketTags : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
