using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;

namespace BridaNix.MRS.Main.TicketPanels
{
	/// <summary>
	/// Base of the ticket page's main panels: holds the ticket and status the page attaches.
	/// </summary>
	public class TicketControlBase : WebPart
	{
		protected TicketEntity TheTicket;

		protected TicketStatusEntity TheTicketStatus;

		public virtual void AttachTicket(TicketEntity ticket, TicketStatusEntity ticketstatus)
		{
			TheTicket = ticket;
			TheTicketStatus = ticketstatus;
		}
	}
}
