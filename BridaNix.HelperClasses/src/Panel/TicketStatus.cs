/*
 * Three ticket states plus an All member, numbered 0 through 3.
 */
namespace BridaNix.HelperClasses.Panel
{
    public enum TicketStatus
    {
        Active,
        Waiting,
        Closed,
        All
    }
}
