using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using System.Text;
using BridaNix.Data.Caching;
using System.Text.RegularExpressions;

namespace BridaNix.Data
{
	/// <summary>
	/// Entity class which inherits base functionality from EventProfileEntityBase
	/// </summary>
	[Serializable()]
	public class EventProfileEntity : EventProfileEntityBase
	{
        /// <summary>
        /// Returns a string describing the pages which are enabled for this EventProfile
        /// </summary>
        public string Type
        {
            get
            {
                StringBuilder result = new StringBuilder();

                // Channels are listed in the fixed order popup, email, SMS, separated by ", ";
                // with none enabled the result is an empty string.
                if (DoPopup) result.Append(GlobalStrings.Reminder);
                if (DoEmail)
                {
                    if (result.Length > 0) result.Append(", ");
                    result.Append(GlobalStrings.Email);
                }
                if (DoSms)
                {
                    if (result.Length > 0) result.Append(", ");
                    result.Append(GlobalStrings.Sms);
                }

                return result.ToString();
            }
        }

        /// <summary>
        /// Returns a string representing the name of the event profile.  Defaults to a
        /// given string if the EventProfile is the default in the database.
        /// </summary>
        public string NameWithDefault
        {
            get
            {
                // The stored Name is shown only for non-default profiles; a default profile always
                // displays the shared localized name.
                if (!IsDefaultProfile) return Name;
                return GlobalStrings.DefaultNotifProfile;
            }
        }

        #region Base Method Hiding
        /// <summary>
        /// Performs a database delete operation.
        /// </summary>
        /// <param name="id">Row ID.</param>
        public static new void Delete(Int32 id)
        {
            EventProfileEntityBase.Delete(id);
        }
        #endregion

        #region Adds new methods
        /// <summary>
        /// Selects a <see cref="System.Collections.Generic.List"/> of EventProfileEntity given a UserID
        /// </summary>
        /// <param name="UserID_in">UserID.</param>
        /// <returns><see cref="System.Collections.Generic.List"/> of EventProfileEntity.</returns>
        public static List<EventProfileEntity> GetByUserID(Int32? UserID_in)
        {
            // A null UserID cannot be matched with "= @id" in SQL, so the null case needs its own
            // "is null" query; it returns the default profiles that belong to no user.
            if (UserID_in != null)
            {
                return GetListFromQuery("select * from " + TableName + " where UserID = @id",
                    new SqlParameter[] { new SqlParameter("@id", UserID_in) });
            }
            else
            {
                return GetListFromQuery("select * from " + TableName + " where UserID is null");
            }
        }

        /// <summary>
        /// Selects a <see cref="System.Collections.Generic.List"/> of EventProfileEntity given a UserID and orderby clause
        /// </summary>
        /// <param name="UserID_in">UserID.</param>
        /// <param name="orderBy">Order by clause.</param>
        /// <returns><see cref="System.Collections.Generic.List"/> of EventProfileEntity.</returns>
        public static List<EventProfileEntity> GetByUserID(Int32? UserID_in, string orderBy)
        {
            // A null orderBy, or one with any character outside word characters, whitespace,
            // commas, dots and square brackets, falls back to the unordered query, because orderBy
            // is concatenated into the SQL rather than passed as a parameter.
            if (orderBy == null || !Regex.IsMatch(orderBy, @"^[\w\s,\.\[\]]+$")) return GetByUserID(UserID_in);

            if (UserID_in != null)
            {
                return GetListFromQuery("select * from " + TableName + " where UserID = @id order by " + orderBy,
                    new SqlParameter[] { new SqlParameter("@id", UserID_in) });
            }
            else
            {
                return GetListFromQuery("select * from " + TableName + " where UserID is null order by " + orderBy);
            }
        }

        /// <summary>
        /// Ensures that all users have the neccessary Event Profile Types.
        /// </summary>
        public static void EnsureTypesCreated()
        {
            List<Int32?> usersToGo = new List<int?>();

            // The null entry stands for the system-wide default profile, so it is checked and
            // created alongside the per-user ones.
            usersToGo.Add(null);		// null is used for the default profile (not user related)
            foreach (UserEntity user in UserCache.GetAllAgentsAndAdmins(false))
            {
                usersToGo.Add(user.UserID);
            }

            // remove users with existing default profiles
            foreach (EventProfileEntity entity in EventProfileEntity.GetAll())
            {
                // Contains guards Remove; List.Remove deletes only the first match, and each
                // UserID is added at most once, so one existing default is enough to skip a user.
                if (entity.IsDefaultProfile && usersToGo.Contains(entity.UserID))
                {
                    usersToGo.Remove(entity.UserID);
                }
            }
            
            // create default profiles for users who don't have one
            EventProfileEntity newEntity;
            foreach (Int32? userID in usersToGo)
            {
                // A fresh entity is needed on each pass so every Save inserts a separate row
                // instead of reusing one.
                newEntity = new EventProfileEntity();
                newEntity.UserID = userID;
                newEntity.Name = @"Default Notification Profile";
                newEntity.DoPopup = true;
                newEntity.DoEmail = false;
                newEntity.DoSms = false;
                newEntity.DoMsn = false;
                
                // Addresses are set to empty strings rather than left unset, since only popup
                // delivery is enabled.
                newEntity.EmailAddress = "";
                newEntity.SmsAddress = "";
                newEntity.MsnAddress = "";
                
                newEntity.IsDefaultProfile = true;
                
                newEntity.Save();
            }
        }
        #endregion
    }
}
