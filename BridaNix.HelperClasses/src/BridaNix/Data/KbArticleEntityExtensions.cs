/*
 * Extends KbArticleEntity with a method that looks up the article's language in LanguageCache by
 * LanguageID and formats it through LanguageHelper.DisplayName.
 */
using System.Web;
using BridaNix.HelperClasses;
using BridaNix.Data.Caching;

namespace BridaNix.Data
{
    public static class KbArticleEntityExtensions
    {
        public static string LanguageDisplayName(this KbArticleEntity article, bool includeNatvieName)
        {
            LanguageEntity l = LanguageCache.Get(article.LanguageID);
            return BridaNix.HelperClasses.Languages.LanguageHelper.DisplayName(l, includeNatvieName);
        }
    }
}
