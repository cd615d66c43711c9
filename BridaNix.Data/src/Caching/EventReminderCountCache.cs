using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace BridaNix.Data.Caching
{
    public static class EventReminderCountCache
    {
        //cache key and tag
        private const string cachekey = "Data.Caching.EventReminderCountCache";

        #region Main class functions


        /// <summary>
        /// Invalidates the cache
        /// </summary>
        public static void Clear()
        {
            CacheObject.ClearStartingWith(cachekey);
        }
        #endregion


        /// <summary>
        /// Count of active reminders with the key being the UserID
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, int> GetActiveReminderDictionary()
        {
            // Each dictionary is held for 60 seconds. A counted reminder can therefore lag by up
            // to that long after it is added, snoozed or unsnoozed.
            Dictionary<int, int> data = CacheObject.Get(cachekey + ".active") as Dictionary<int, int>;
            if (data == null)
            {
                // The lock keeps two threads from building the dictionary at the same time. Entry
                // is not rechecked inside the lock, so a thread that waited still rebuilds it.
                lock (typeof(EventReminderCountCache))
                {
                    data = new Dictionary<int, int>();
                    // Snoozed reminders count only once their snooze time has passed.
                    SpecialQueries.QueryRunner.ExecuteReader(GetActiveReminderDictionaryLoop, data,
                        "select UserID, count(*) as N from " + EventReminderEntityBase.TableName + " where (SnoozeTimeUTC is null or SnoozeTimeUTC <= @dt) group by UserID",
                        new SqlParameter("@dt", DateTime.UtcNow));
                    
                    CacheObject.Add(cachekey + ".active", data, 60);
                }
            }
            return data;
        }

        private static void GetActiveReminderDictionaryLoop(IDataReader reader, object otherdata)
        {
            Dictionary<int, int> data = (Dictionary<int, int>)otherdata;
            // A row that cannot be read is skipped, so that user reads as zero.
            try
            {
                // Reminders with a null UserID are filed under key 0, which the IncludeSystem
                // methods treat as system reminders for everyone.
                int user = 0;
                if (reader["UserID"] != DBNull.Value)
                    user = Convert.ToInt32(reader["UserID"]);
                int count = Convert.ToInt32(reader["N"]);
                data[user] = count;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Newest reminder entry dictionary
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, DateTime> GetNewestReminderDictionary()
        {
            Dictionary<int, DateTime> data = CacheObject.Get(cachekey + ".newest") as Dictionary<int, DateTime>;
            if (data == null)
            {
                lock (typeof(EventReminderCountCache))
                {
                    data = new Dictionary<int, DateTime>();
                    SpecialQueries.QueryRunner.ExecuteReader(GetNewestReminderDictionary_Loop, data,
                        "select UserID, max(TimeOccurredUTC) as D from " + EventReminderEntityBase.TableName + " where (SnoozeTimeUTC is null or SnoozeTimeUTC <= @dt) group by UserID",
                        new SqlParameter("@dt", DateTime.UtcNow));
                    CacheObject.Add(cachekey + ".newest", data, 60);
                }
            }
            return data;
        }

        private static void GetNewestReminderDictionary_Loop(IDataReader reader, object otherdata)
        {
            Dictionary<int, DateTime> data = (Dictionary<int, DateTime>)otherdata;
            try
            {
                int user = 0;
                if (reader["UserID"] != DBNull.Value)
                    user = Convert.ToInt32(reader["UserID"]);
                DateTime val;
                // A null max is stored as DateTime.MinValue, which never compares as newer than
                // any dtSince.
                if (reader["D"] == DBNull.Value)
                    val = DateTime.MinValue;
                else
                    val = (DateTime)reader["D"];
                data[user] = val;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gets a boolean as to whether the user has any reminders after a certain point in time (true if greater, false if everything up to and including SNOZE TIME)
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="dtSince"></param>
        /// <returns></returns>
        public static bool UserHasNewReminder(int? userID, DateTime dtSince)
        {
            var dic = GetNewestReminderDictionary();
            // A null or unknown user gives DateTime.MinValue, so the result is false.
            DateTime userval = dic.GetValueOrDefault(userID.GetValueOrDefault());
            return (userval > dtSince);
        }

        /// <summary>
        /// Gets a boolean as to whether the user has any reminders including system reminders after a certain point in time (true if greater, false if everything up to and including SNOZE TIME)
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="dtSince"></param>
        /// <returns></returns>
        public static bool UserHasNewReminderIncludeSystem(int? userID, DateTime dtSince)
        {
            var dic = GetNewestReminderDictionary();
            // The newer of the system and user times decides. For example, system 09:00, user
            // 08:00 and dtSince 08:30 gives true.
            DateTime systemval = dic.GetValueOrDefault(0); //system reminders
            DateTime userval = dic.GetValueOrDefault(userID.GetValueOrDefault());
            if (systemval > userval)
                userval = systemval;
            return (userval > dtSince);
        }


        /// <summary>
        /// Gets the reminder count for a user
        /// </summary>
        /// <param name="userID">internalKeyID of user to get reminders for</param>
        /// <returns>count of reminders</returns>
        public static int GetReminderCountForUser(int? userID)
        {
            // A missing user, or a null one (which maps to 0), counts the system reminders or
            // gives 0.
            return GetActiveReminderDictionary().GetValueOrDefault(userID.GetValueOrDefault());
        }

        /// <summary>
        /// Gets the reminder count for a user and puts the reminders on that are
        /// meant for everybody
        /// </summary>
        /// <param name="userID">internalKeyID of user to get reminders for</param>
        /// <returns>count of reminders</returns>
        public static int GetReminderCountForUserIncludeSystem(int? userID)
        {
            // With a null userID only the system count is returned, so system reminders are never
            // counted twice.
            int sysReminders = GetReminderCountForUser(0);
            if (userID.HasValue)
                sysReminders = sysReminders + GetReminderCountForUser(userID);
            return sysReminders;
        }
    }
}
