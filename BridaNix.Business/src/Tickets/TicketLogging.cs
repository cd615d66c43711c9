using System;
using System.Runtime.Remoting.Lifetime;
using BridaNix.Data.Caching;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.Utilities;
using BridaNix.MRS.HelperClasses;
using System.IO;
using System.Threading;
using System.Globalization;

namespace BridaNix.Business.Tickets
{
	/// <summary>
	/// Handles ticket logging. No license is needed to use this so don't do something here without checking with the manager
	/// </summary>
	public static class TicketLogging
	{
		/// <summary>
		/// Saves a ticket transfer changed log entry
		/// </summary>
		/// <param name="ticket">Ticket (Not saved)</param>
		/// <param name="oldDepartmentId">Old department id</param>
		/// <param name="oldGroupId">Old group id</param>
		/// <param name="oldUserId">Old user id</param>
		/// <param name="targetDepartmentId">Target department id</param>
		/// <param name="targetGroupId">Target group id</param>
		/// <param name="targetUserId">Target user id</param>
		/// <param name="userDoingTransfer">User doing transfer</param>
		/// <param name="interfaceType">Interface used</param>
		public static void SaveTransferLogEntry(TicketEntity ticket, int oldDepartmentId, int oldGroupId, int oldUserId, int targetDepartmentId, int targetGroupId, int? targetUserId, int userDoingTransfer, InterfaceUsedTypes interfaceType)
		{
			// A zero acting user is recorded as the queue user, so the log never stores user 0 as
			// the actor.
			if (userDoingTransfer == 0)
				userDoingTransfer = UserEntity.User_Queue;

			// Department ids come from the group cache, not from the ticket, so the logged
			// department always matches the group.
			GroupEntity oldGroup = GroupCache.Get(oldGroupId);
			GroupEntity newGroup = GroupCache.Get(targetGroupId);

			var eventEntry = new BridaNix.Data.TicketEventLogEntity
			{
				EventDateUTC = DateTimeProxy.UtcNow,
				EventTypeID = (int)EventTypeEntity.EventTypes.Ticket_Transfer,
				TicketID = ticket.TicketID,
				UserIDTakingAction = userDoingTransfer,
				InterfaceUsed = (int)interfaceType
			};
			// A group missing from the cache, including id 0, is logged as the internal unassigned
			// department and group.
			if (newGroup != null)
			{
				eventEntry.DepartmentID = newGroup.DepartmentID;
				eventEntry.GroupID = newGroup.GroupID;
			}
			else
			{
				eventEntry.DepartmentID = DepartmentEntity.Department_InternalUnassigned;
				eventEntry.GroupID = GroupEntity.Group_InternalUnassigned;
			}
			// A null or zero target user means the ticket goes back to the queue.
			if (targetUserId == null || targetUserId == 0)
				eventEntry.UserID = UserEntity.User_Queue;
			else
				eventEntry.UserID = targetUserId.Value;
			if (oldGroup != null)
			{
				eventEntry.OldDepartmentID = oldGroup.DepartmentID;
				eventEntry.OldGroupID = oldGroup.GroupID;
			}
			else
			{
				eventEntry.OldDepartmentID = DepartmentEntity.Department_InternalUnassigned;
				eventEntry.OldGroupID = GroupEntity.Group_InternalUnassigned;
			}
			// The old user is stored as given, with no queue substitution, unlike the target user.
			// The stats queries compare OldUserID with the queue user to skip no-op transfers.
			eventEntry.OldUserID = oldUserId;
			eventEntry.Save();
		}
	}

    /// <summary>
    /// The TicketDebugLog class is used to log down information about Ticket related events when in debug mode.  
    /// 
    /// It is used to log  sequence of events.  For example, you can use the Ticket debug log to store the 
    /// events sent from the client and successively write events to the log to indicate what happens in the 
    /// system.
    /// 
    /// The file is saved in format yyyy.MM.dd-Tickets.log.  
    /// </summary>
    public class TicketDebugLog
    {
        /// <summary>
        /// The file name that is store all the debug log text.
        /// </summary>
        private string FileName { get; set; }
        /// <summary>
        /// A single static lock is shared by every instance, so writes and rotation for any file
        /// name are serialised within the process.
        /// </summary>
        private static readonly object locker = new Object();

        /// <summary>
        /// Creates an instance of the TicketDebugLog class
        /// </summary>
        /// <param name="fileNameIn">The original full path to the ticket log file.</param>
        public TicketDebugLog(string fileNameIn)
        {
            this.FileName = fileNameIn;
        }

        /// <summary>
        /// Builds a fresh instance per call with a file name for today's local date, so the log
        /// rolls over at local midnight.
        /// </summary>
        public static void Append(string text, params object[] formatValues)
        {
            string ticketName = string.Format("{0:yyyy.MM.dd}-Tickets.log", DateTime.Now);
            string ticketFile = System.IO.Path.Combine(GlobalSettings.DynamicSiteInfo.LogDirectory, ticketName);
            var ticketLog = new TicketDebugLog(ticketFile);
            // The text is later passed to string.Format, so braces in it must be escaped as {{ }}
            // even when formatValues is empty.
            ticketLog.AppendDebugLog(DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture) + " " + text + "\r\n", formatValues);
        }
                
        /// <summary>
        /// Rotates the log file automatically if the logfile is > 10 megs in size.
        /// </summary>
        public void RotateFileIfNeeded()
        {
            // Checked before taking the lock so rotation costs nothing when debug logging is off.
            if (!GlobalSettings.WebConfigOption_EnableTicketDebugLogging)
                return;

            try
            {
                lock (locker)
                {
                    //If the file exists and is big, rotate it.
                    if (File.Exists(FileName) && (new FileInfo(FileName).Length > 10000000))
                    {
                        // We have a file that is larger than 10+ megs

                        //First try to delete a backup file if it exists. Try catch if it does not delete.
                        try
                        {
                            // An existing .bak file is deleted first because File.Move fails when
                            // the target already exists.
                            File.Delete(FileName + ".bak");
                        }
                        catch
                        {
                            //do nothing
                        }

                        //Try to rename the existing file as a backup.  Try catch if it does not exist or is locked for some reason.
                        try
                        {
                            Thread.Sleep(20);
                            // Only one backup is kept; a file larger than 10,000,000 bytes
                            // replaces the previous .bak.
                            File.Move(FileName, FileName + ".bak");
                        }
                        catch
                        {
                            //Do nothing
                        }
                    }
                }

                //sleep to let the file system catch up.
                Thread.Sleep(20);
            }
            catch
            {
                //do nothing at all. Non critical - it just means the log file won't get rotated.
            }

        }
        
        /// <summary>
        /// Writes the value of text to the debug log.  It will internally call string.Format if there are any 
        /// values in formatValues.
        /// </summary>
        /// <param name="text">Text to log to the text file log</param>
        /// <param name="formatValues">The FormatValues that you would like to insert into text.  They are string.Format parameters.  The text
        /// can contain {0} type place holders and this value will parse the formats.</param>
        public void AppendDebugLog(string text, params object[] formatValues)
        {
            //If we aren't in debug mode, kick out immediately.
            if (!GlobalSettings.WebConfigOption_EnableTicketDebugLogging)
                return;

            //This method is probably called multiple times concurrently, so we have to lock the 
            //file out just in case it gets locked. 
            try
            {
                lock (locker)
                {
                    // Any IO or format exception is swallowed, so a bad format string or a locked
                    // file drops the line silently.
                    File.AppendAllText(FileName, string.Format(text, formatValues));
                }
            }
            catch
            {
                //Don't see exceptions, this is a non critical event.
            }

        }

    }
}
