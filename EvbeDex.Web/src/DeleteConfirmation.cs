using System;
using EvbeDex.Common;

namespace EvbeDex.Web
{
    /// <summary>
    /// Object that holds a record of a user confirming a deletion action
    /// </summary>
    public class DeleteConfirmation
    {
        /// <summary>
        /// Gets/Sets the JQuery client id of the dialog/item
        /// </summary>
        public String Sender = String.Empty;
        /// <summary>
        /// This is set in UTC when the object is created, not when the user confirms.
        /// </summary>
        public DateTime ConfirmationTime = DateTime.UtcNow;
        public String Message = String.Empty;
        public String Callback = String.Empty;

        /// <summary>
        /// Nulls are stored as given, replacing the empty-string defaults.
        /// </summary>
        public DeleteConfirmation(String Sender, String Message, String Callback)
        {
            this.Sender = Sender;
            this.Message = Message;
            this.Callback = Callback;
        }
    }
}
