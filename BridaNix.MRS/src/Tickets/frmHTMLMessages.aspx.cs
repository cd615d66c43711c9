/*
 * Shows a single ticket message embedded in this page. It reads ticketid and messageid from the
 * query string, and each stays 0 when missing or not an integer. It loads both records. Only when
 * both exist does it set the title to the message subject and point the htmlMessage element's src
 * at frmHTMLMessage.aspx for that message. Otherwise the title stays unset and the element gets no
 * src.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Net.Mail;

using BridaNix;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.HelperClasses;
using EvbeDex.HyperControls;
using EvbeDex.UserInterface;
using EvbeDex.Communications;
using BridaNix.ApplicationSpecificClasses;

namespace BridaNix.MRS.Tickets
{
    public class frmHTMLMessages : HelperClasses.CustomPage
    {
        protected HtmlGenericControl htmlMessage;

        #region Events

        /// <summary> Page Load Event Handler </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            int ticketID = 0;
            if (Request.QueryString["ticketid"] != null)
                int.TryParse(Request.QueryString["ticketid"], out ticketID);
            
            int messageID = 0;
            if (Request.QueryString["messageid"] != null)
                int.TryParse(Request.QueryString["messageid"], out messageID);

            TicketEntity te = TicketEntity.Get(ticketID);
            TicketMessageEntity me = TicketMessageEntity.Get(messageID);

            if (te != null && me != null)
            {
                this.Title = me.Subject;
                // Only the message ID is passed on. The inner page loads and renders the message
                // body on its own.
                htmlMessage.Attributes["src"] = WebPath.VirtualAppPath + @"Tickets/frmHTMLMessage.aspx?messageID=" + messageID;
            }
        }
        #endregion
    }
}
