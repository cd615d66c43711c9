using System;
using BridaNix.Data.Enums;
using System.Data.SqlClient;
using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
    /// <summary>
    /// Represents the business entity for UserTimingEntity
    /// </summary>
    [Serializable()]
    public class UserTimingEntity : UserTimingEntityBase
    {
        /// <summary>
        /// Sets the user's current status
        /// </summary>
        /// <param name="UserID">User's ID</param>
        /// <param name="DepartmentID">Relevant department</param>
        /// <param name="GroupID">Relevant group</param>
        /// <param name="ActiveTickets">Whether or not the user is active for tickets</param>
        /// <param name="ActiveChats">Whether or not the user is active for chats</param>
        /// <param name="IsAFK">Whether or not we should count them as AFK</param>
        public static void SetCurrentStatus(int UserID, int DepartmentID, int GroupID, bool ActiveTickets, bool ActiveChats, bool IsAFK)
        {
            // One timestamp is used both to close the open interval and to start the new one, so
            // consecutive intervals for the same user, department and group meet with no gap or
            // overlap.
            DateTime dtNow = DateTimeProxy.UtcNow;
            
            // The two engines differ only in how elapsed seconds are computed: UNIX_TIMESTAMP
            // difference on MySQL, DATEDIFF in seconds otherwise.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                // Only rows with a null TimingEndUTC are closed; if none is open, nothing is
                // updated and a new interval still starts.
                DataLayerShortcut.ExecuteNonQuery("update " + UserTimingEntityBase.TableName + " set TimingEndUTC = @dt, ElapsedSeconds = UNIX_TIMESTAMP(@dt)-UNIX_TIMESTAMP(TimingStartUTC) where UserID = @uid and DepartmentID = @did and GroupID = @gid and TimingEndUTC is null",
                    new SqlParameter("@dt", dtNow), new SqlParameter("@uid", UserID), new SqlParameter("@did", DepartmentID), new SqlParameter("@gid", GroupID));
            }
            else
            {
                DataLayerShortcut.ExecuteNonQuery("update " + UserTimingEntityBase.TableName + " set TimingEndUTC = @dt, ElapsedSeconds = DATEDIFF(second,TimingStartUTC,@dt) where UserID = @uid and DepartmentID = @did and GroupID = @gid and TimingEndUTC is null",
                    new SqlParameter("@dt", dtNow), new SqlParameter("@uid", UserID), new SqlParameter("@did", DepartmentID), new SqlParameter("@gid", GroupID));
            }
            // The new interval starts open: no end time and zero elapsed seconds until the next
            // status change closes it.
            UserTimingEntity ute = new UserTimingEntity();
            ute.ActiveForChats = ActiveChats;
            ute.ActiveForTickets = ActiveTickets;
            ute.DepartmentID = DepartmentID;
            ute.ElapsedSeconds = 0;
            ute.GroupID = GroupID;
            ute.TimingStartUTC = dtNow;
            ute.UserID = UserID;
            ute.IsAfk = IsAFK;
            ute.Save();
        }
    }
}
