namespace BridaNix.HelperClasses.Languages
{
    #region Using Statements

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using Data;
    using Data.Caching;
    using EvbeDex.Web.Localization;

    #endregion

    /// <summary>
    /// Helpers for anything relating to languages
    /// </summary>
    public class LanguageHelper
    {
        /// <summary>
        /// Creates a new instance of the <see cref="LanguageHelper" /> class.
        /// </summary>
        public LanguageHelper()
        {
            // Always loads the framework-culture list; the specific-culture branch of
            // GetLanguageList is never taken from here.
            _languages = GetLanguageList(true);
        }

        /// <summary>
        /// Sorted list of the languages available on the server, keyed by English name
        /// </summary>
        public SortedList<string, System.Globalization.CultureInfo> Languages
        {
            get { return _languages; }
        }

        /// <summary>
        /// Sorted list of all languages available on the server
        /// </summary>
        private SortedList<string, System.Globalization.CultureInfo> _languages;

        /// <summary>
        /// The language's English name, followed by its native name when asked for and the culture
        /// has one of its own.
        /// </summary>
        public static string DisplayName(LanguageEntity language, bool includeNativeName)
        {
            string name = language.DisplayName;
            if (!includeNativeName || language.LanguageID == 0)
                return name;
            try
            {
                string native = System.Globalization.CultureInfo.GetCultureInfo(language.FullCultureName).NativeName;
                return native == name ? name : name + " (" + native + ")";
            }
            catch (System.Globalization.CultureNotFoundException)
            {
                return name;
            }
        }

        /// <summary>
        /// Determines the list of what languages are available on the system
        /// </summary>
        /// <param name="loadMajors">Load all major language supported?  If false, will return specific cultures (ex.  fr-CA and fr-FR instead of just fr)</param>
        /// <returns>List of language options</returns>
        private SortedList<string, System.Globalization.CultureInfo> GetLanguageList(bool loadMajors)
        {
            SortedList<string, System.Globalization.CultureInfo> t = new SortedList<string, System.Globalization.CultureInfo>();
            // FrameworkCultures covers neutral cultures such as fr as well as specific ones;
            // SpecificCultures yields only regional ones such as fr-CA and fr-FR.
            System.Globalization.CultureInfo[] cis = loadMajors ? System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.FrameworkCultures) : System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures);
            foreach (System.Globalization.CultureInfo ci in cis)
            {
                // SortedList.Add throws ArgumentException on a duplicate key, so two cultures
                // sharing an EnglishName would make construction fail.
                t.Add(ci.EnglishName, ci);
            }
            return t;
        }

        /// <summary>
        /// Retrieves the LanguageId for the given culture name (ex. en-US)
        /// </summary>
        /// <param name="currentTranslation">Current culture name</param>
        /// <returns>The corresponding LanguageId or the LanguageId of the default language</returns>
        public static int GetLanguageId(string currentTranslation)
        {
            // Null becomes empty so the dictionary lookup and Split below do not throw; empty then
            // falls through to the default language unless a cached entry is keyed by it.
            currentTranslation = currentTranslation ?? string.Empty;

            var langDictionary = LanguageCache.GetDictionaryWithStringKey();
            LanguageEntity le;
            if (langDictionary.TryGetValue(currentTranslation, out le))
                return le.LanguageID;
            // Falls back to the neutral part of the name: "fr-CA" splits to "fr". A name with no
            // hyphen repeats the first lookup unchanged.
            if (langDictionary.TryGetValue(currentTranslation.Split('-')[0], out le))
                return le.LanguageID;

            // Any name that matches neither the full nor the neutral key resolves to the default
            // language, so callers never get a "not found" id.
            return LanguageEntity.GetDefault().LanguageID;
        }

        /// <summary>
        /// Returns every LanguageID whose CultureName matches exactly, with no neutral fallback;
        /// the list is empty when nothing matches.
        /// </summary>
        public static List<int> GetLanguageIds(string cultureName)
        {
            var allLanguages = LanguageCache.GetAll();
            var returnIds = new List<int>();
            foreach (var language in allLanguages)
            {
                if (language.CultureName == cultureName)
                    returnIds.Add(language.LanguageID);
            }
            return returnIds;
        }

        /// <summary>
        /// Retrieves the LanguageId for the users current language
        /// </summary>
        /// <returns>The corresponding LanguageId or the LanguageId of the default language</returns>
        public static int GetCurrentLanguageId()
        {
            Translation curTranslation = Translation.CurrentTranslation;
            return GetLanguageId(curTranslation.UICultureName);
        }

        /// <summary>
        /// Whether or not a language name exists for the specified culture information name
        /// </summary>
        /// <param name="cultureName">The culture name (ex. en-US)</param>
        /// <returns>Whether a language name exists</returns>
        public static bool DoesLanguageExist(string cultureName)
        {
            var allLanguages = LanguageCache.GetAll();
            // Compares against CultureName with an ordinal case-sensitive
            // equality.
            return allLanguages.Count > 0 && allLanguages.Any(language => language.CultureName == cultureName);
        }

        /// <summary>
        /// Retrieves a language by culture name
        /// </summary>
        /// <param name="cultureName">The culture name (ex. en-US)</param>
        /// <returns>The language; otherwise the default language for the system</returns>
        public static LanguageEntity GetLanguage(string cultureName)
        {
            // Unknown culture names resolve through GetLanguageId to the default language, so this
            // returns the default rather than nothing.
            return LanguageCache.Get(GetLanguageId(cultureName));
        }

        /// <summary>
        /// Retrieves a language by LanguageID
        /// </summary>
        /// <param name="languageId">LanguageID of language to retrieve</param>
        /// <returns>The language; otherwise the default language for the system</returns>
        public static LanguageEntity GetLanguage(int languageId)
        {
            return LanguageCache.Get(languageId);
        }

        /// <summary>
        /// Gets all languages keyed by LanguageID.
        /// </summary>
        /// <returns>Languages keyed by LanguageID</returns>
        public static IDictionary<int, LanguageEntity> GetLanguageDictionary()
        {
            return GetLanguageDictionary(false);
        }

        /// <summary>
        /// Gets the languages keyed by LanguageID.
        /// </summary>
        /// <param name="showOnlyVisible">Whether or not to only retrieve the visible languages</param>
        /// <returns>Languages keyed by LanguageID</returns>
        public static IDictionary<int, LanguageEntity> GetLanguageDictionary(bool showOnlyVisible)
        {
            IDictionary<int, LanguageEntity> languages = new Dictionary<int, LanguageEntity>();
            foreach (var languageEntity in LanguageEntity.GetAll(showOnlyVisible))
            {
                // Dictionary.Add throws if GetAll ever returns two entities with the same
                // LanguageID.
                languages.Add(languageEntity.LanguageID, languageEntity);
            }
            return languages;
        }
    }
}
