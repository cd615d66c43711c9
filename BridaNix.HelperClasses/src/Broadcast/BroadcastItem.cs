/*
 * Holds one broadcast message with its audience type and an optional who's-on filter id; a new
 * item targets everyone with an empty message.
 */
namespace BridaNix.HelperClasses.Broadcast
{
    public class BroadcastItem
    {
        public enum BroadcastType
        {
            Global = 0,
            Agents = 1,
            Users = 2
        }

        public BroadcastItem()
        {
            Type = BroadcastType.Global;
            WhosOnFilterID = null;
            Message = string.Empty;
        }

        public BroadcastType Type { get; set; }
        public int? WhosOnFilterID { get; set; }
        public string Message { get; set; }
    }
}
