using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Xml;

namespace EvbeDex.Common.RSS
{
    /// <summary>
    /// An RSS 2.0 feed read from a URL and kept in a local file. The file is fetched again when
    /// it is older than RefreshInterval; when the URL cannot be reached, the copy already on disk
    /// is read, so the items of the last good download stay available.
    /// </summary>
    public class RSS
    {
        private readonly string localFileName;
        private readonly string url;
        private readonly object locker = new object();
        private RSSItem[] items;
        private DateTime itemsFileTimeUtc = DateTime.MinValue;
        private DateTime nextDownloadUtc = DateTime.MinValue;

        /// <summary>
        /// How old the local copy may get before the feed is fetched again.
        /// </summary>
        public TimeSpan RefreshInterval = TimeSpan.FromHours(12);

        /// <summary>
        /// How long to wait before trying the URL again after a failed download.
        /// </summary>
        public TimeSpan RetryInterval = TimeSpan.FromMinutes(30);

        public RSS(string localFileName, string url)
        {
            this.localFileName = localFileName;
            this.url = url;
        }

        /// <summary>
        /// The items of the feed in the order the feed lists them. Throws when there is neither a
        /// reachable URL nor a readable local copy.
        /// </summary>
        public RSSItem[] Items
        {
            get
            {
                lock (locker)
                {
                    Refresh();
                    DateTime fileTime = File.GetLastWriteTimeUtc(localFileName);
                    if (items == null || fileTime != itemsFileTimeUtc)
                    {
                        items = Parse(localFileName);
                        itemsFileTimeUtc = fileTime;
                    }
                    return items;
                }
            }
        }

        private void Refresh()
        {
            bool stale = !File.Exists(localFileName)
                || DateTime.UtcNow - File.GetLastWriteTimeUtc(localFileName) > RefreshInterval;
            if (!stale || DateTime.UtcNow < nextDownloadUtc || string.IsNullOrEmpty(url))
                return;
            try
            {
                string directory = Path.GetDirectoryName(Path.GetFullPath(localFileName));
                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);
                string temp = localFileName + ".download";
                using (var client = new WebClient())
                    client.DownloadFile(url, temp);
                Parse(temp);
                if (File.Exists(localFileName))
                    File.Delete(localFileName);
                File.Move(temp, localFileName);
            }
            catch (Exception)
            {
                // The local copy, if any, stays in use; try again later.
                nextDownloadUtc = DateTime.UtcNow + RetryInterval;
            }
        }

        private static RSSItem[] Parse(string fileName)
        {
            var document = new XmlDocument { XmlResolver = null };
            using (var reader = XmlReader.Create(fileName, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                document.Load(reader);
            if (document.DocumentElement == null || document.DocumentElement.Name != "rss")
                throw new FormatException("Not an RSS feed: " + fileName);
            XmlNodeList nodes = document.SelectNodes("/rss/channel/item");
            var result = new List<RSSItem>();
            foreach (XmlNode node in nodes)
            {
                result.Add(new RSSItem
                {
                    Title = Text(node, "title"),
                    Description = Text(node, "description"),
                    PubDate = Date(Text(node, "pubDate")),
                });
            }
            return result.ToArray();
        }

        private static string Text(XmlNode item, string name)
        {
            XmlNode node = item.SelectSingleNode(name);
            return node == null ? null : node.InnerText.Trim();
        }

        /// <summary>
        /// Reads an RFC 822 date as RSS writes it ("Tue, 10 Jun 2003 04:00:00 GMT" or with a
        /// numeric zone such as "+0200"), as UTC.
        /// </summary>
        private static DateTime? Date(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            string value = text.Trim();
            if (value.EndsWith(" GMT") || value.EndsWith(" UT") || value.EndsWith(" UTC") || value.EndsWith(" Z"))
                value = value.Substring(0, value.LastIndexOf(' ')) + " +0000";
            string[] formats = { "ddd, d MMM yyyy HH:mm:ss zzz", "d MMM yyyy HH:mm:ss zzz", "ddd, d MMM yyyy HH:mm zzz", "d MMM yyyy HH:mm zzz" };
            value = System.Text.RegularExpressions.Regex.Replace(value, @"([+-]\d\d)(\d\d)$", "$1:$2");
            DateTimeOffset parsed;
            if (DateTimeOffset.TryParseExact(value, formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out parsed))
                return parsed.UtcDateTime;
            DateTime loose;
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out loose))
                return loose;
            return null;
        }
    }
}
