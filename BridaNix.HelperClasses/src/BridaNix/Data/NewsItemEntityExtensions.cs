using System.Runtime.CompilerServices;
using BridaNix.Data.Caching;
using BridaNix.Data;

namespace BridaNix.Data
{
    /// <summary>
    /// Extension methods for the <see cref="NewsItemEntity" />
    /// </summary>
    public static class NewsItemEntityExtensions
    {
        /// <summary>
        /// Returns the language display name of the language attached to the news item
        /// </summary>
        /// <param name="newsItem">The news item</param>
        /// <param name="includeNatvieName">Whether or not to append the native name (if it exists)</param>
        /// <returns></returns>
        public static string LanguageDisplayName(this NewsItemEntity newsItem, bool includeNatvieName)
        {
            // This assumes the language id is in the cache; a missing entry would fail on the next
            // line.
            LanguageEntity language = LanguageCache.Get(newsItem.LanguageID);
            return BridaNix.HelperClasses.Languages.LanguageHelper.DisplayName(language, includeNatvieName);
        }
    }
}
