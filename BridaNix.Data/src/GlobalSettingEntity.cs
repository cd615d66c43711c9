using BridaNix.Data;

namespace BridaNix.Data
{

    /// <summary>
    /// This class provides the model representation of what will be stored in the
    /// database regarding the global settings used by the system.
    /// </summary>
    /// <seealso cref="BridaNix.Data.GlobalSettingEntityBase" />
    [System.Serializable]
    public class GlobalSettingEntity : GlobalSettingEntityBase
    {
        /// <summary>
        /// Categories for the global settings.
        /// </summary>
        public enum Categories
        {
            /// <summary>The database settings category.</summary>
            Database,

            /// <summary>The licensing settings category.</summary>
            Licensing,

            /// <summary>The notifications settings category.</summary>
            Notifications,

            /// <summary>The options settings category.</summary>
            Options,

            /// <summary>The chat settings category.</summary>
            Chat
        }

        /// <summary>
        /// Names of the Options settings that the default brand is made from, as the settings
        /// pages store them.
        /// </summary>
        public static class Settings
        {
            public const string CompanyName = "CompanyName";
            public const string LogoHyperlink = "LogoHyperlink";
            public const string PublicSiteLogoEnabled = "PublicSiteLogoEnabled";
            public const string PublicSiteLogoFileID = "PublicSiteLogoFileID";
            public const string PublicSiteTitle = "PublicSiteTitle";
            public const string WhosOnlineEnablePortalTracking = "WhosOnlineEnablePortalTracking";
        }

        #region Utility
        /// <summary>
        /// Gets the value of the matching global setting as a string.  This should only be used sparingly as it does a
        /// a database call.  Use GenericConfig class for widely used settings.
        /// </summary>
        /// <param name="catName">The setting category to look up</param>
        /// <param name="varName">The setting name to look up</param>
        /// <returns>String value of the setting. Empty string if any errors occur.</returns>
        public static string GetSetting(Categories catName, string varName)
        {
            // With no connection string configured, every lookup answers with an empty string and
            // never touches the database.
            if (string.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
                return string.Empty;

            try
            {
                GlobalSettingEntity ent;
                // The category is stored as its enumeration name, so renaming a Categories member
                // orphans its existing rows.
                ent = Get(catName.ToString(), varName);
                return ent == null ? string.Empty : ent.SettingValue;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets the value of the matching global setting as a boolean string.  This should only be used sparingly as it does a
        /// a database call.  Use GenericConfig class for widely used settings.
        /// </summary>
        /// <param name="catName">The setting category to look up</param>
        /// <param name="varName">The setting name to look up</param>
        /// <param name="val">Value to set</param>
        public static void SetSetting(Categories catName, string varName, bool val)
        {
            // The value is stored as bool.ToString(), giving "True" or "False".
            SetSetting(catName, varName, val.ToString());
        }

        /// <summary>
        /// Sets the value of the matching global setting as an int string.  This should only be used sparingly as it does a
        /// a database call.  Use GenericConfig class for widely used settings.
        /// </summary>
        /// <param name="catName">The setting category to look up</param>
        /// <param name="varName">The setting name to look up</param>
        /// <param name="val">Value to set</param>
        public static void SetSetting(Categories catName, string varName, int val)
        {
            // The value is stored as int.ToString() using the current culture.
            SetSetting(catName, varName, val.ToString());
        }

        /// <summary>
        /// Sets the value of the matching global setting as a string.  This should only be used sparingly from the UI as it does a
        /// a database call.  Use GenericConfig class for widely used settings.
        /// </summary>
        /// <param name="catName">The setting category to look up</param>
        /// <param name="varName">The setting name to look up</param>
        /// <param name="val">Value to set</param>
        public static void SetSetting(Categories catName, string varName, string val)
        {
            GlobalSettingEntity entity = null;
            try
            {
                // A lookup failure is treated as "not found", so a new row is created; any failure
                // in Save still throws.
                entity = Get(catName.ToString(), varName);
            }
            catch { }
            if (entity == null)
                entity = new GlobalSettingEntity { SettingCategory = catName.ToString(), SettingName = varName };

            entity.SettingValue = val;
            entity.Save();
        }

        /// <summary>
        /// Deletes the setting if it exists.  Will not throw on error.
        /// </summary>
        /// <param name="catName">The setting category to look up</param>
        /// <param name="varName">The setting name to look up</param>
        public static void Delete(Categories catName, string varName)
        {
            try
            {
                // Any database error is swallowed, so a missing setting or failed delete is silent
                // to the caller.
                Delete(catName.ToString(), varName);
            }
            catch { }
        }
        #endregion
    }
}
