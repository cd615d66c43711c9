namespace BridaNix.HelperClasses.SessionDataClasses
{
    /// <summary>
    /// Helper class for static functions that help get session data id's
    /// </summary>
    public class SessionDataHelper
    {
        /// <summary>
        /// Get the ticket data session id based on the session key
        /// </summary>
        /// <returns></returns>
        public static string GetTicketDataSessionId(string sessionId)
        {
            // The suffixes keep each kind of data under its own key for the same session id, so
            // the helpers must not share a suffix.
            return string.Format("{0}_TicketData", sessionId);
        }

        /// <summary>
        /// Get the comment session id based on the session key
        /// </summary>
        /// <returns></returns>
        public static string GetCommentSessionId(string sessionId)
        {
            return string.Format("{0}_CommentCollection", sessionId);
        }

        /// <summary>
        /// Get the custom fields session id based on the session key
        /// </summary>
        /// <returns></returns>
        public static string GetCustomFieldsSessionId(string sessionId)
        {
            return string.Format("{0}_CustomFields", sessionId);
        }

        /// <summary>
        /// Get the attached chat session id based on the session key
        /// </summary>
        /// <returns></returns>
        public static string GetAttachedChatSessionId(string sessionId)
        {
            return string.Format("{0}_AttachedChatId", sessionId);
        }

        /// <summary>
        /// Get the attached ticket session id based on the session key
        /// </summary>
        /// <returns></returns>
        public static string GetAttachedTicketSessionId(string sessionId)
        {
            return string.Format("{0}_AttachedTicketId", sessionId);
        }

        /// <summary>
        /// Class that contains all the session data for a ticket in the inbox
        /// </summary>
        [System.Serializable]
        public class TicketData
        {
            /// <summary>
            /// These defaults apply to any ticket with no stored data. The priority starts at 2.
            /// </summary>
            public bool TicketPinned = false;
            public int TicketPriority = 2;
        }

    }

}
