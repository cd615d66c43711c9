using System;
using System.Collections.Generic;

namespace BridaNix.Data.Caching
{
    /// <summary> Provides in memory caching of KB Article items </summary>
    public class KBArticleCache
    {
        private static readonly object locker = new object();
        private static Dictionary<int, cacherecord> items = new Dictionary<int,cacherecord>();
        private static DateTime nextFlush = DateTime.MinValue;

        /// <summary> Clears and resets the in memory KB Article cache </summary>
        public static void Clear()
        {
            lock (locker)
            {
                items = new Dictionary<int, cacherecord>();
            }
        }

        /// <summary> Obtains a KB Article entity for the given articleid. The cache is trimmed at most every 2 minutes, or when it grows past 100 items. </summary>
        /// <param name="ArticleID">Artilce being requested</param>
        /// <returns>KBArticle which may or may not be pulled from memory</returns>
        public static KbArticleEntity Get(int ArticleID)
        {
            DateTime chkTime = DateTime.UtcNow;
            // The trim runs when two minutes have passed since the last one or when more than 100
            // entries are held. The first call always trims because nextFlush starts at MinValue.
            if (chkTime > nextFlush || items.Count > 100)
            {
                // nextFlush and the count check are read and written outside the lock, so two
                // threads can both decide to trim.
                nextFlush = chkTime.AddMinutes(2);
                FlushCache(chkTime);
            }

            cacherecord rec;
            bool found;
            lock (locker)
            {
                found = items.TryGetValue(ArticleID, out rec);
            }
            if (!found)
            {
                // A cache miss goes to the database outside the lock. Two threads missing the same
                // id both load it, and the last write wins.
                KbArticleEntity article = KbArticleEntityBase.Get(ArticleID);

                rec = new cacherecord()
                {
                    Article = article,
                    LastHit = DateTime.UtcNow
                };
                
                lock (locker)
                {
                    items[ArticleID] = rec;
                }
            }

            // This update is made without the lock. It is the value the trim sorts on.
            rec.LastHit = chkTime;

            return rec.Article;
        }

        /// <summary> Flushes the cache to ensure that only 50 article are maintaine in it. Keeps the most recently hit rows</summary>
        /// <param name="dt">Current time for comparison. Allows for easier unit testing.</param>
        private static void FlushCache(DateTime dt)
        {
            try
            {
                List<cacherecord> itemsCopy;
                List<int> toRemove;

                lock (locker)
                {
                    // The copy is sorted instead of the dictionary, because a Dictionary has no
                    // order.
                    itemsCopy = new List<cacherecord>(items.Values);
                    toRemove = new List<int>();

                    itemsCopy.Sort();
                    // The list is sorted oldest hit first, so the first Count - 50 entries are
                    // removed. With 120 entries, 70 go and the 50 most recently hit stay. With 50
                    // or fewer, nothing is removed.
                    for (int i = 0; i < itemsCopy.Count - 50; i++)
                    {
                        // The key is taken from the article's id, so it only matches an entry
                        // stored under that same id.
                        toRemove.Add(itemsCopy[i].Article.KbArticleID);
                    }

                    foreach (var k in toRemove)
                    {
                        items.Remove(k);
                    }
                }
            }
            catch { }
        }

        private class cacherecord : IComparable<cacherecord>
        {
            public KbArticleEntity Article;
            public DateTime LastHit;

            public int CompareTo(cacherecord other)
            {
                return LastHit.CompareTo(other.LastHit);
            }
        }
    }
}
