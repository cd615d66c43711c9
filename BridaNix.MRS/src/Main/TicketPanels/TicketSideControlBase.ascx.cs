using BridaNix.Data;
using BridaNix.MRS.Main.WebParts;

namespace BridaNix.MRS.Main.TicketPanels
{
	/// <summary>
	/// Base class for pages that use a <seealso cref="BridaNix.Data.TicketEntity"/>
	/// and a <seealso cref="BridaNix.Data.TicketStatusEntity"/>
	/// </summary>
	public class TicketSideControlBase : CustomerSidePanelBase
	{
		#region Embedded Classes
		/// <summary>
		/// Protected ticket. <seealso cref="BridaNix.Data.TicketEntity"/>
		/// </summary>
		protected TicketEntity TheTicket;

		/// <summary>
		/// Protected ticket status. <seealso cref="BridaNix.Data.TicketStatusEntity"/>
		/// </summary>
		protected TicketStatusEntity TheTicketStatus;
        #endregion

        #region Methods
        /// <summary>
		/// Attaches the ticket to this panel
		/// </summary>
		/// <param name="ticket">The ticket object</param>
		/// <param name="ticketstatus">The ticket status object</param>
		public virtual void AttachTicket(TicketEntity ticket, TicketStatusEntity ticketstatus)
		{
			// Both are stored as given with no checks; derived panels read them after this call.
			TheTicket = ticket;
			TheTicketStatus = ticketstatus;
        }
        #endregion
    }
}
