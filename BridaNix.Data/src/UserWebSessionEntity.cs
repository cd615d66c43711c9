/*
 * Tracks users' web sessions: Ping inserts a session row when the caller has none yet,
 * SetDateLastAction updates that row's last-action time, and GetLastActiveDateForAllAgents reads
 * each user's latest action time. Ping and SetDateLastAction swallow database errors.
 */
using System;
using System.Collections.Generic;
using BridaNix.Data.SpecialQueries;
using BridaNix.Data.Caching;
using BridaNix.Data.Utilities;


namespace BridaNix.Data
{
   [Serializable]
   public class UserWebSessionEntity : UserWebSessionEntityBase
   {
       /// <summary>
       /// A zero userWebSessionID means no session yet, so a row is saved and its new ID returned
       /// for the caller to pass back later. Any other ID, or a failed save, returns the ID passed
       /// in.
       /// </summary>
       public static int Ping(int userID, int userWebSessionID, string sessionID)
       {
           try
           {
               if (userWebSessionID == 0)
               {
                   // this is a new user session
                   UserWebSessionEntity tmp = new UserWebSessionEntity()
                   {
                       DateStartedUTC = DateTimeProxy.UtcNow,
                       SessionIdentifier = sessionID,
                       UserID = userID
                   };
                   // Both times come from one clock read, so a new session starts with equal
                   // values.
                   tmp.DateLastActionUTC = tmp.DateStartedUTC;
                   
                   tmp.Save();
                   return tmp.UserWebSessionID;
               }
           }
           catch
           {
               //should never get here, but missing a "Ping" should not stop things in their tracks
           }

           //if still here return the passed in id
           return userWebSessionID;
       }

       public static void SetDateLastAction(int userWebSessionID, DateTime dtUTC)
       {
           //nothing to update without a session
           if (userWebSessionID == 0)
               return;

           try
           {
               DataLayerShortcut.ExecuteNonQuery(
                           "update " + TableName + " set DateLastActionUTC = @dt where UserWebSessionID = @id",
                           new System.Data.SqlClient.SqlParameter("@dt", dtUTC),
                           new System.Data.SqlClient.SqlParameter("@id", userWebSessionID) );
           }
           catch
           {
           }
       }

       public static Dictionary<int, DateTime> GetLastActiveDateForAllAgents()
       {
           Dictionary<int, DateTime> dict = new Dictionary<int,DateTime>();
           // Grouping by UserID gives one row per user with that user's latest DateLastActionUTC.
           QueryRunner.ExecuteReader(_GetLastActiveDateForAllAgents, dict, "select UserID, max(DateLastActionUTC) as DateLastActionUTC from " + TableName + " group by UserID");
           return dict;
       }

       static void _GetLastActiveDateForAllAgents(System.Data.IDataReader reader, object var)
       {
           System.Collections.Generic.Dictionary<int, System.DateTime> dict = (System.Collections.Generic.Dictionary<int, System.DateTime>)var;
           // Rows whose values are not an int and a DateTime, such as a DBNull maximum, are
           // skipped.
           if (!(reader["UserID"] is int))
               return;
           if (!(reader["DateLastActionUTC"] is DateTime))
               return;

           dict[(int)reader["UserID"]] = (DateTime)reader["DateLastActionUTC"];
       }
   }
}
