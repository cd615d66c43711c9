/*
 * Two-way choice between ticket and chat nodes, numbered 0 and 1.
 */
namespace BridaNix.HelperClasses.Panel
{
    public enum TicketOrChatNode
    {
        Ticket,
        Chat
    }
}
