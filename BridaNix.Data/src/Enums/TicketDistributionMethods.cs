namespace BridaNix.Data.Enums
{
    /// <summary>
    /// Method of distribution for handling incomming ticket requests
    /// </summary>
    public enum TicketDistributionMethods
    {
        /// <summary>
        /// Ticket assigned to the owner rule
        /// </summary>
        UseDefault = 0,

        /// <summary>
        /// Distribution to the next available agent in the round robin queue
        /// </summary>
        RoundRobin = 1,

        /// <summary>
        /// Assigns a ticket to the appropriate queue based on the department
        /// </summary>
        ServiceOriented = 2,

        /// <summary>
        /// Do nothing and allow the ticket to end up in the general queue
        /// </summary>
        CherryPicking = 3,

        /// <summary>
        /// The agent whose share of the group's open tickets is lowest against their share of the weight
        /// </summary>
        EvreRa2 = 4
    }
}
