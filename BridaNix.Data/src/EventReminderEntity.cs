using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using BridaNix.Data.Caching;

namespace BridaNix.Data
{
	/// <summary>
	/// A reminder shown in the alert pop-up. A reminder with no UserID is a system reminder for
	/// every administrator. A reminder is active while it is not snoozed, or its snooze time has
	/// passed.
	/// </summary>
	[Serializable]
	public class EventReminderEntity : EventReminderEntityBase
	{
		public override void Save()
		{
			base.Save();
			EventReminderCountCache.Clear();
		}

		public static new void Delete(int ReminderID_In)
		{
			EventReminderEntityBase.Delete(ReminderID_In);
			EventReminderCountCache.Clear();
		}

		/// <summary>
		/// The active reminders of one user, or the system reminders when userID is null, newest
		/// first.
		/// </summary>
		public static List<EventReminderEntity> GetActiveRemindersForUser(int? userID)
		{
			return GetListFromQuery("select * from " + TableName + " where " + UserCondition(userID) +
				" and (SnoozeTimeUTC is null or SnoozeTimeUTC <= @now) order by TimeOccurredUTC desc",
				new SqlParameter("@userid", (object)userID ?? DBNull.Value), new SqlParameter("@now", DateTime.UtcNow));
		}

		/// <summary>
		/// Deletes the reminders of one user, or the system reminders when userID is null. Snoozed
		/// reminders that are not yet due go too only when includeSnoozed is set.
		/// </summary>
		public static void DeleteForUser(int? userID, bool includeSnoozed)
		{
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where " + UserCondition(userID) +
				(includeSnoozed ? "" : " and (SnoozeTimeUTC is null or SnoozeTimeUTC <= @now)"),
				new SqlParameter("@userid", (object)userID ?? DBNull.Value), new SqlParameter("@now", DateTime.UtcNow));
			EventReminderCountCache.Clear();
		}

		private static string UserCondition(int? userID)
		{
			return userID.HasValue ? "UserID = @userid" : "UserID is null";
		}
	}
}
