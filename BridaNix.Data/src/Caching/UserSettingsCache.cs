using System;
using System.Collections.Generic;
using BridaNix.Data;

namespace BridaNix.Data.Caching
{
    /// <summary>
    /// An object representing the Web.UserSetting
    /// table in the database with a cache.
    /// </summary>
    public class UserSettingsCache
    {
        #region Variables

        private const string cachekey = "Data.Caching.UserSettingsCache";

        #endregion

        #region Methods

        /// <summary>
        /// Clears all of the cached objects for User Settings
        /// </summary>
        public static void Clear()
        {
            CacheObject.ClearStartingWith(cachekey);
        }

        /// <summary>
        /// Clears the cached settings for the specified user
        /// </summary>
        /// <param name="userID"></param>
        public static void ClearForUser(int userID)
        {
            // Clears by prefix, so clearing user 1 also clears keys starting with "_1", such as
            // user 12 or 100.
            CacheObject.ClearStartingWith(cachekey + "_" + userID);
        }

        /// <summary>
        /// Gets all user settings for a User
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetAllByUser(int userID)
        {
            // Each user has a separate entry keyed by the prefix plus "_" plus the user ID.
            Dictionary<string, string> settings = CacheObject.Get(cachekey + "_" + userID) as Dictionary<string, string>;
            if (settings == null)
            {
                settings = new Dictionary<string, string>();
                // If loading fails, the error is swallowed and an empty, uncached dictionary is
                // returned, so the next call retries the database.
                try
                {
                    var settingsDb = UserSettingEntity.GetByUserID(userID);
                    foreach (var setting in settingsDb)
                    {
                        // Names are stored upper-cased so lookups ignore case; if two names differ
                        // only by case, the later one wins.
                        settings[setting.SettingName.ToUpperInvariant()] = setting.SettingValue;
                    }
                    // The dictionary is cached for 300 seconds, and callers receive the cached
                    // instance itself.
                    CacheObject.Add(cachekey + "_" + userID, settings, 300); // Cached 5 mins
                }
                catch
                {
                }
            }
            return settings;
        }

        /// <summary>
        /// Gets a setting for a user
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        public static string GetSetting(int userID, UserSettingEntity.Keys setting)
        {
            string strVal;
            // An unset setting returns an empty string, never null.
            GetAllByUser(userID).TryGetValue(setting.ToString().ToUpperInvariant(), out strVal);
            return strVal ?? "";
        }

        /// <summary>
        /// Gets a boolean setting for a user
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="setting"></param>
        /// <param name="defaultVal"></param>
        /// <returns></returns>
        public static bool GetBoolSetting(int userID, UserSettingEntity.Keys setting, bool defaultVal)
        {
            string strVal;
            // A missing key or a value that does not parse both fall back to defaultVal; "True"
            // and "false" parse, but "1" does not.
            if (!GetAllByUser(userID).TryGetValue(setting.ToString().ToUpperInvariant(), out strVal))
            {
                return defaultVal;
            }

            bool boolVal;
            if (bool.TryParse(strVal, out boolVal))
            {
                return boolVal;
            }
            return defaultVal;
        }

        /// <summary>
        /// Gets a boolean setting for a user
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        public static bool GetBoolSetting(int userID, UserSettingEntity.Keys setting)
        {
            return GetBoolSetting(userID, setting, false);
        }

        /// <summary>
        /// Gets an Int setting for a user
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="setting"></param>
        /// <param name="defaultVal"></param>
        /// <returns></returns>
        public static int GetIntSetting(int userID, UserSettingEntity.Keys setting, int defaultVal)
        {
            string strVal;
            // Parse failures, including values outside the int range, return defaultVal instead of
            // throwing.
            if (!GetAllByUser(userID).TryGetValue(setting.ToString().ToUpperInvariant(), out strVal))
            {
                return defaultVal;
            }

            int intVal;
            if (int.TryParse(strVal, out intVal))
            {
                return intVal;
            }
            return defaultVal;
        }

        /// <summary>
        /// Gets an Int setting for a user
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        public static int GetIntSetting(int userID, UserSettingEntity.Keys setting)
        {
            return GetIntSetting(userID, setting, 0);
        }

        /// <summary>
        /// Gets a long setting for a user
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="setting"></param>
        /// <param name="defaultVal"></param>
        /// <returns></returns>
        public static long GetLongSetting(int userID, UserSettingEntity.Keys setting, long defaultVal)
        {
            string strVal;
            // A missing key or an unparsable or out-of-range value returns defaultVal.
            if (!GetAllByUser(userID).TryGetValue(setting.ToString().ToUpperInvariant(), out strVal))
            {
                return defaultVal;
            }

            long longVal;
            if (long.TryParse(strVal, out longVal))
            {
                return longVal;
            }
            return defaultVal;
        }

        /// <summary>
        /// Gets a long setting for a user
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        public static long GetLongSetting(int userID, UserSettingEntity.Keys setting)
        {
            return GetLongSetting(userID, setting, 0);
        }
        #endregion
    }
}
