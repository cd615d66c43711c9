using System;

namespace EvbeDex.Common.RSS
{
    /// <summary>
    /// One &lt;item&gt; of an RSS 2.0 feed.
    /// </summary>
    [Serializable]
    public class RSSItem
    {
        public string Title { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// The item's pubDate, or null when the feed gives none or one that cannot be read.
        /// </summary>
        public DateTime? PubDate { get; set; }
    }
}
