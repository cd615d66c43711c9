/*
 * Saving a comment first persists it. For a newly inserted comment it then fires a
 * TicketCommentAdded event that carries the ticket's standard arguments plus this comment's body
 * and type. If the acting user is the ticket's UserID, the ticket's HoldStartReadUTC is also reset
 * and saved. Every other user's read flag for the ticket is then cleared, and the actor gets one.
 * Static helpers delete comments, page through unindexed rows, and list a ticket's comments
 * together with those of its linked secondary tickets.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using EvbeDex.Events;
using BridaNix.Data.Events;
using EvbeDex.Web;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
    [Serializable()]
    public class TicketCommentEntity : TicketCommentEntityBase
    {
        /// <summary>
        /// Marked obsolete with error set to true, so any call fails to compile and callers must
        /// supply the acting user.
        /// </summary>
        [Obsolete("Use Save(int userDoingAction) instead", true)]
        new public void Save()
        {
        }
        
        public void Save(int userDoingAction)
        {
            // Read before base.Save() so the test reflects the state before persisting; a zero ID
            // marks a comment that has not been inserted yet.
            bool addingComment = TicketCommentID == 0;

            base.Save();

            // Any exception from loading the ticket, firing the event or saving the ticket is
            // swallowed, so the comment stays saved and the read-flag updates below still run.
            try
            {
                TicketEntity tic = TicketEntityBase.Get(TicketID);
                if (addingComment)
                {
                    List<EventArgument> arguments = tic.GetStandardEventSystemArguments(userDoingAction);
                    this.AddStandardEventSystemArguments(arguments);
                    EventRoot.FireEvent(TicketID, EvreRaEventTypes.TicketCommentAdded, "", arguments);
                }

                if (tic.UserID == userDoingAction)
                {
                    // Reset only for the ticket's own UserID, and saved with BackgroundProcess as
                    // the interface type.
                    tic.HoldStartReadUTC = System.DateTime.UtcNow;
                    tic.Save(userDoingAction, InterfaceUsedTypes.BackgroundProcess);
                }
            }
            catch
            {
            }

            // Leaves only the actor's read flag on this ticket; every other user's flag is
            // removed.
            TicketReadFlagEntity.ClearForTicketExceptFor(TicketID, userDoingAction);

            // User ID 0 and the queue user never get a read flag of their own.
            if (userDoingAction != 0 && userDoingAction != UserEntity.User_Queue)
            {
                TicketReadFlagEntity.Add(userDoingAction, TicketID);
            }
        }

        /// <summary>
        /// Appends the trimmed plain-text body, the numeric type ID and a type label. Any type ID
        /// other than the three handled cases keeps the Note label it starts with.
        /// </summary>
        public void AddStandardEventSystemArguments(List<EventArgument> arguments)
        {
            arguments.Add(new EventArgumentString("body", HtmlConverter.HtmlToPlainText(this.CommentText).Trim()));
            arguments.Add(new EventArgumentInt("commenttypeid", this.CommentTypeID));

            string commentType = GlobalStrings.Note;
            switch (CommentTypeID)
            {
                case (int)CommentTypeEntity.CommentTypes.Note:
                    commentType = GlobalStrings.Note;
                    break;
                case (int)CommentTypeEntity.CommentTypes.Resolution:
                    commentType = GlobalStrings.Resolution;
                    break;
                case (int)CommentTypeEntity.CommentTypes.TransferNote:
                    commentType = GlobalStrings.TransferNote;
                    break;
            }
            arguments.Add(new EventArgumentString("commenttype", commentType));
        }
        
        [Obsolete("Use Delete(int userDoingAction) instead", true)]
        new public static void Delete(int TicketCommentID)
        {
        }

        /// <summary>
        /// Removes every comment of the ticket in one statement and leaves read flags untouched.
        /// </summary>
        public static new void DeleteByTicketID(int TicketID)
        {
            DataLayerShortcut.ExecuteNonQuery("delete from "+ TicketCommentEntityBase.TableName +" where TicketID = @ticketid", new SqlParameter[] { new SqlParameter("@ticketid", TicketID) });
        }

        /// <summary>
        /// Unlike DeleteByTicketID, clears other users' read flags for the ticket before deleting
        /// the single comment.
        /// </summary>
        public static void Delete(int userDoingAction, int TicketID, int TicketCommentID)
        {
            TicketReadFlagEntity.ClearForTicketExceptFor(TicketID, userDoingAction);
            TicketCommentEntityBase.Delete(TicketCommentID);
        }

        public static new int CountOfUnindexedItems()
        {
            return DataLayerShortcut.ExecuteScalar("select count(*) from " + TableName + " where IsIndexed = 0");
        }

        public static new List<TicketCommentEntity> GetNextUnindexed(int count)
        {
            string sql = "select * from " + TableName + " where IsIndexed = 0";
            // QueryTools.Limit caps the result at count rows.
            sql = QueryTools.Limit(sql, count);
            return GetListFromQuery(sql);
        }

        public static List<TicketCommentEntity> GetByTicketIDWithSecondaries(int TicketID)
        {
            // Takes comments of the ticket itself and of every ticket listed as its secondary in
            // the link table, newest first; string.Format has no arguments here, so the text
            // passes through unchanged.
            string sql = string.Format("select * from " + TableName + " where TicketID = @TicketID or TicketID in (select TicketID_Secondary from " + TicketLinkEntityBase.TableName + " where TicketID = @TicketID) order by DateEnteredUTC desc");
            return GetListFromQuery(sql, new SqlParameter[] { new SqlParameter("@TicketID", TicketID) }); 
        }
    }
}
