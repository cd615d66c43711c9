/*
 * Lists the translations available as XML files in App_Data/Translations, each named by the
 * language code before the first dot of its file name. Display names come from CultureInfo where
 * the code is recognised. The sorted list is cached in HttpRuntime.Cache with a dependency on that
 * directory and a 15-minute sliding expiry. A locked, double-checked load builds it once per cache
 * miss. CurrentTranslation picks an entry from the SelectedLanguage cookie, then the browser's
 * language list, then "en", then "en-us", then the first entry. Setting it writes the cookie.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Caching;
using EvbeDex.Common;
using System.Globalization;

namespace EvbeDex.Web.Localization
{
    /// <summary>
    /// Describes an available translation.
    /// </summary>
    public class Translation : IComparable<Translation>
    {
        /// <summary>
        /// Serialises LoadAll, so concurrent cache misses build the list only once.
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// Fixed cache key under which the translation list is stored and read.
        /// </summary>
        private const string cachekey = "C0C8488B-BF0F-4e7a-A06E-7C0C0B9F6346";

        public string Filename;

        public string EnglishName;
        public string NativeName;
        public string LanguageCode;

        /// <summary>
        /// Gets the full display name of the translation, for example: English (en-us)
        /// </summary>
        public string FullDisplayName
        {
            get
            {
                // Right-to-left UI gives "fr - French"; otherwise "French (fr)".
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    return string.Format("{1} - {0}", EnglishName, LanguageCode);
                else
                    return string.Format("{0} ({1})", EnglishName, LanguageCode);
            }
        }

        /// <summary>
        /// Returns a dictionary of translations, keyed by lower-case language code
        /// </summary>
        public static Dictionary<string, Translation> GetDictionary()
        {
            Dictionary<string, Translation> d = new Dictionary<string, Translation>();
            foreach (Translation t in Translation.GetAll())
            {
                // Codes are already lowercase from LoadAll. If two files share a code, the later
                // one overwrites the earlier.
                d[t.LanguageCode.ToLowerInvariant()] = t;
            }
            return d;
        }

        /// <summary>
        /// Returns a list of available translations
        /// </summary>
        public static List<Translation> GetAll()
        {
            Cache theCache = HttpRuntime.Cache;
            // The as cast yields null when the entry is absent or has been evicted, which triggers
            // a load.
            List<Translation> list = theCache[Translation.cachekey] as List<Translation>;
            if (list == null)
            {
                list = LoadAll(theCache);
            }
            return list;
        }

        /// <summary>
        /// Loads all available translations
        /// </summary>
        private static List<Translation> LoadAll(Cache theCache)
        {
            List<Translation> theList = null;

            lock (locker)
            {
                // Checks again inside the lock, because another thread may have filled the cache
                // while this one waited.
                theList = theCache[cachekey] as List<Translation>;
                if (theList != null) return theList;


                theList = new List<Translation>();
                DirectoryInfo di = new DirectoryInfo(WebPath.PhysicalAppPath + @"App_Data/Translations");
                foreach (FileInfo fi in di.GetFiles("*.xml"))
                {
                    Translation t = new Translation();
                    t.Filename = fi.Name;
                    // "pt-br.xml" gives "pt-br", and "de.custom.xml" gives "de".
                    t.LanguageCode = fi.Name.Split('.')[0].ToLowerInvariant();
                    t.NativeName = t.LanguageCode;
                    t.EnglishName = t.LanguageCode;

                    // CultureInfo throws for names it doesn't recognise. In that case the
                    // exception is swallowed and both display names stay as the code.
                    try
                    {
                        CultureInfo x = new CultureInfo(t.LanguageCode);
                        t.NativeName = x.NativeName;
                        t.EnglishName = x.EnglishName;
                    }
                    catch
                    {
                    }


                    theList.Add(t);
                }

                // Sorting uses CompareTo, so the list is ordered by English name.
                theList.Sort();


                // Any change to the translations directory drops the entry. The entry also expires
                // after 15 minutes without access.
                theCache.Insert(cachekey, theList, new CacheDependency(WebPath.PhysicalAppPath + @"App_Data/Translations"), Cache.NoAbsoluteExpiration, new TimeSpan(0 /*hrs*/, 15 /*min*/, 0));
            }

            return theList;
        }


        /// <summary>
        /// Returns the culture name that should be used
        /// </summary>
        public string UICultureName
        {
            get
            {
                HttpCookie c = null;
                if (HttpContext.Current != null && HttpContext.Current.Request != null)
                {
                    // Any exception while reading cookies is ignored, which leaves c null.
                    try
                    {
                        c = HttpContext.Current.Request.Cookies["SelectedLanguage"];
                    }
                    catch (System.Exception)
                    {
                        //don't care
                    }
                }

                if (c != null && !string.IsNullOrEmpty(c.Value.Trim()))
                {
                    // The cookie value is returned as stored, neither lowercased nor checked
                    // against the available translations.
                    return c.Value;
                }
                else
                {

                    if (HttpContext.Current != null && HttpContext.Current.Request != null && HttpContext.Current.Request.UserLanguages != null)
                    {
                        // Only the first browser language is used, with its quality suffix
                        // stripped. For example, "fr-CA;q=0.8" returns "fr-ca".
                        foreach (string l in HttpContext.Current.Request.UserLanguages)
                        {
                            string name = l.Split(';')[0].ToLowerInvariant().Trim();
                            return name;
                        }
                    }
                }
                // Used when there is no request, no cookie value and no browser language.
                return "en";
            }
        }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public static Translation CurrentTranslation
        {
            get
            {
                Translation t = null;

                HttpCookie c = null;
                Dictionary<string, Translation> list = GetDictionary();
                // With no translation files at all, there is nothing to choose and the result is
                // null.
                if (list.Count == 0) return null;

                if (HttpContext.Current != null && HttpContext.Current.Request != null)
                {
                    try
                    {
                        c = HttpContext.Current.Request.Cookies["SelectedLanguage"];
                    }
                    catch (System.Exception)
                    {
                        //don't care
                    }
                }

                if (c != null && !string.IsNullOrEmpty(c.Value.Trim()))
                {
                    // Tries the full cookie code, then the part before the first hyphen. For
                    // example, "pt-BR" tries "pt-br" and then "pt".
                    if (list.TryGetValue(c.Value.ToLowerInvariant(), out t))
                        return t;
                    else if (c.Value.IndexOf('-') > 0 && list.TryGetValue(c.Value.ToLowerInvariant().Substring(0, c.Value.IndexOf('-')), out t))
                        return t;
                }


                if (HttpContext.Current != null && HttpContext.Current.Request != null && HttpContext.Current.Request.UserLanguages != null)
                {
                    // Each browser language is tried in order, first in full and then by its base
                    // code, so "de-AT;q=0.9" tries "de-at" and then "de".
                    foreach (string l in HttpContext.Current.Request.UserLanguages)
                    {
                        string name = l.Split(';')[0].ToLowerInvariant().Trim();

                        if (list.TryGetValue(name, out t))
                            return t;

                        if (name.ContainsInvariant("-"))
                            name = name.Substring(0, name.IndexOf('-'));

                        if (list.TryGetValue(name, out t))
                            return t;
                    }

                }
                if (list.TryGetValue("en", out t))
                    return t;

                if (list.TryGetValue("en-us", out t))
                    return t;

                // Reached only with a non-empty list and no match, so it returns the first
                // translation by English name.
                return Translation.GetAll()[0];
            }
            set
            {
                if (HttpContext.Current != null && HttpContext.Current.Response != null)
                {
                    // value must not be null. The cookie applies site-wide and lasts ten years.
                    HttpCookie ck = new HttpCookie("SelectedLanguage", value.LanguageCode);
                    ck.Path = "/";
                    ck.Expires = DateTime.UtcNow.AddYears(10);
                    HttpContext.Current.Response.Cookies.Add(ck);
                }
            }
        }

        public int CompareTo(Translation other)
        {
            // Compares English names using the current culture's string comparison.
            return EnglishName.CompareTo(other.EnglishName);
        }
    }
}
