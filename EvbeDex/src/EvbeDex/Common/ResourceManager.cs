using System;
using System.Globalization;

namespace EvbeDex.Common
{
    /// <summary>
    /// Reads the interface texts of the program by key. The texts live in GlobalResources.resx,
    /// compiled into this assembly as "EvbeDex.Common.GlobalResources.resources"; a satellite
    /// assembly for the current UI culture, where one is deployed, takes precedence.
    /// Keys come in three forms: "@Name" for the global strings, "Page.Class_ID" for the texts
    /// of one page or control, and "~Name" (or "~~Name") for keys that are stored or passed on
    /// with a marker, such as display names kept in the database. The leading "~" markers are
    /// not part of the key, so "~TicketStatus_Open" and "TicketStatus_Open" read the same text.
    /// Keys are matched without regard to case, as the code spells some keys in more than one
    /// way ("@LogOut" and "@Logout").
    /// </summary>
    public static class ResourceManager
    {
        private const string ResourceName = "EvbeDex.Common.GlobalResources";

        private static readonly System.Resources.ResourceManager texts =
            new System.Resources.ResourceManager(ResourceName, typeof(ResourceManager).Assembly) { IgnoreCase = true };

        /// <summary>
        /// The copyright line shown on the about and help pages, as HTML: the "@CopyrightHtml"
        /// text with the current year in place of {0}.
        /// </summary>
        public static string CopyrightHtml
        {
            get { return string.Format(CultureInfo.InvariantCulture, GetGlobalResourceString("@CopyrightHtml"), DateTime.Now.Year); }
        }

        /// <summary>
        /// Gives the text stored under key. A key without an entry gives a visible marker, the key
        /// in square brackets (e.g. "[@NoSuchText]"), so the missing entry shows up on the page
        /// and can be found in the resource file by its name. A null or empty key gives "".
        /// </summary>
        public static string GetGlobalResourceString(string key)
        {
            if (string.IsNullOrEmpty(key))
                return string.Empty;
            return Lookup(key) ?? MissingMarker(key);
        }

        /// <summary>
        /// Gives the text of a page-scoped key such as "Settings.frmUsers_Title", where
        /// pagePrefix is the page part of it ("Settings.frmUsers_"). When the page has no entry
        /// of its own, the same ID is looked up without the page part ("Title"), so an ID
        /// shared by many pages needs one entry. Failing both, the marker of the full key is
        /// returned, as GetGlobalResourceString(string) does.
        /// </summary>
        public static string GetGlobalResourceString(string key, string pagePrefix)
        {
            if (string.IsNullOrEmpty(key))
                return string.Empty;
            string text = Lookup(key) ?? LookupWithoutPrefix(key, pagePrefix);
            return text ?? MissingMarker(key);
        }

        /// <summary>
        /// Gives the text stored under key, or key itself, unchanged, when there is no entry.
        /// Callers pass names that may be either a resource key or text an administrator typed
        /// (custom field names, status names, login messages), so plain text passes through
        /// as it was given. A null key gives null.
        /// </summary>
        public static string GetGlobalResourceStringNoReplaceIfNotPresent(string key)
        {
            if (string.IsNullOrEmpty(key))
                return key;
            return Lookup(key) ?? key;
        }

        /// <summary>
        /// As GetGlobalResourceString(string, string), but a key without an entry is returned
        /// unchanged.
        /// </summary>
        public static string GetGlobalResourceStringNoReplaceIfNotPresent(string key, string pagePrefix)
        {
            if (string.IsNullOrEmpty(key))
                return key;
            return Lookup(key) ?? LookupWithoutPrefix(key, pagePrefix) ?? key;
        }

        private static string LookupWithoutPrefix(string key, string pagePrefix)
        {
            if (string.IsNullOrEmpty(pagePrefix) || key.Length <= pagePrefix.Length
                || !key.StartsWith(pagePrefix, StringComparison.OrdinalIgnoreCase))
                return null;
            return Lookup(key.Substring(pagePrefix.Length));
        }

        /// <summary>
        /// The text under key with its leading "~" markers dropped, or null when there is none.
        /// </summary>
        private static string Lookup(string key)
        {
            string name = key.TrimStart('~');
            if (name.Length == 0)
                return null;
            try
            {
                return texts.GetString(name, CultureInfo.CurrentUICulture);
            }
            catch (System.Resources.MissingManifestResourceException)
            {
                return null;
            }
        }

        private static string MissingMarker(string key)
        {
            return "[" + key + "]";
        }
    }
}
