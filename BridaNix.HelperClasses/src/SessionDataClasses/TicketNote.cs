/*
 * Carries a note to be attached to a ticket; a new instance starts with zero ticket and user IDs,
 * an empty note and the Note comment type.
 */
using System;
using BridaNix.Data;

namespace BridaNix.HelperClasses.SessionDataClasses
{
    public class TicketNote
    {
        public int TicketID { get; set; }
        public int UserID { get; set; }
        public string Note { get; set; }

        public CommentTypeEntity.CommentTypes Type { get; set; }

        public TicketNote()
        {
            TicketID = 0;
            UserID = 0;
            Note = string.Empty;
            Type = CommentTypeEntity.CommentTypes.Note;
        }
    }
}
