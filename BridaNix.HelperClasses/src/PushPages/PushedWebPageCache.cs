/*
 * Keeps a per-chat list of pushed page URLs in the ASP.NET application cache, one entry per page,
 * with keys numbered from 1 per chat. SetWebPage adds a page at the first free number. GetWebPages
 * and RemoveWebPages walk the numbers upward and stop at the first missing key. Each entry expires
 * ten minutes after it is added, so once an early entry expires, the walk stops there and never
 * reaches later pages.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;

namespace BridaNix.HelperClasses.PushPages
{
    public class PushedWebPageCache
    {
        public static List<string> GetWebPages(string chatNumber)
        {
            List<string> pages = new List<string>();

            int pgNumber = 1;

            while (HttpRuntime.Cache.Get("PageNumber=" + pgNumber + "|PushPageTo=" + chatNumber) != null)
            {
                string pageUrl = "" + HttpRuntime.Cache.Get("PageNumber=" + pgNumber + "|PushPageTo=" + chatNumber);


                pages.Add(pageUrl);

                pgNumber++;
            }
            return pages;
        }

        public static void SetWebPage(string chatNumber, string webpageUrl)
        {
            int newPageNumber = 1;

            // Finds the first unused number; for example, with pages 1 and 2 cached, the new page
            // is stored as page 3.
            while (HttpRuntime.Cache.Get("PageNumber=" + newPageNumber + "|PushPageTo=" + chatNumber) != null)
            {
                newPageNumber++;
            }

            // Keep the page in the cache for 10 minutes
            HttpRuntime.Cache.Add(
                "PageNumber=" + newPageNumber + "|PushPageTo=" + chatNumber, webpageUrl, null,
                System.DateTime.UtcNow.AddMinutes(10), System.TimeSpan.Zero, CacheItemPriority.Normal, null);
        }

        public static void RemoveWebPages(string chatNumber)
        {
            int pgNumber = 1;

            while (HttpRuntime.Cache.Get("PageNumber=" + pgNumber + "|PushPageTo=" + chatNumber) != null)
            {
                HttpRuntime.Cache.Remove("PageNumber=" + pgNumber + "|PushPageTo=" + chatNumber);

                pgNumber++;
            }

        }
    }
}
