/*
 * Classifies raw user-agent strings into browser, platform and spider names using wildcard rules
 * read from App_Data\Config\UserAgentDef.xml. GetUserAgentInfo first checks a static cache keyed
 * by the exact string. On a miss, Lookup calls Load, which rereads the rule file at most once per
 * ten minutes and only if the file's write time is newer. Lookup then tries the spider rules and,
 * if none match, the browser and platform rules; each list is walked in sorted priority order and
 * the first match wins. A reload rebuilds the rule lists under a lock and then clears the shared
 * cache, so cached results are recomputed with the new rules.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace BridaNix.HelperClasses.CustomerData
{
    /// <summary>
    /// This class represnts a list of MasterUserAgentList for the AU module.
    /// </summary>
    public class MasterUserAgentList
    {
        #region Constants
        // GUID should be kept in strict case as a constant between modules

        public const string UNKNOWNAGENT = "BC64A5A6276440f6AF7830FA776D157C";
        public const string UNKNOWNAGENTLONG = "32AAA9623EC348afB5AF8ECE5B7D452D";
        #endregion

        #region Static Variables
        /// <summary>
        /// Static and shared by every instance, so each distinct raw user-agent string stays cached
        /// until the definitions reload, when the cache is cleared.
        /// </summary>
        private static readonly Dictionary<string, UserAgentInfo> QuickList = new Dictionary<string, UserAgentInfo>();
        /// <summary>
        /// Global list
        /// </summary>
        public static MasterUserAgentList instance = new MasterUserAgentList();
        #endregion

        #region Private Variables
        /// <summary>
        /// Each rule list holds ExpressionBase subclasses; once Load has sorted them, list order is
        /// the priority Lookup walks, stopping at the first match.
        /// </summary>
        private readonly ArrayList Browsers = new ArrayList();
        /// <summary>
        /// Guards the reload in Load; the static cache is locked on its own dictionary instead.
        /// </summary>
        private readonly object locker = new object();
        private readonly ArrayList Platforms = new ArrayList();
        private readonly ArrayList Spiders = new ArrayList();
        /// <summary>
        /// Returned as-is, the same object each time, for a null or empty user agent; the
        /// constructor sets both its names to UNKNOWNAGENT.
        /// </summary>
        private readonly UserAgentInfo ua_Blank = new UserAgentInfo();
        private readonly ArrayList Vendors = new ArrayList();
        /// <summary>
        /// Starts at MinValue so the first Load passes both the ten-minute check and the write-time
        /// check.
        /// </summary>
        private DateTime LastLoaded = DateTime.MinValue;
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public MasterUserAgentList()
        {
            this.ua_Blank = new UserAgentInfo {browser = UNKNOWNAGENT, platform = UNKNOWNAGENT};
        }
        #endregion

        #region Methods & Functions

        /// <summary>
        /// Reads the rule file's last write time from disk on every access; Load compares it with
        /// LastLoaded.
        /// </summary>
        private DateTime UserListUpdateTime
        {
            get
            {
                var fi = new FileInfo(EvbeDex.Web.WebPath.PhysicalAppPath + @"App_Data\Config\UserAgentDef.xml");
                return fi.LastWriteTime;
            }
        }

        /// <summary>
        /// Load the MasterUserAgentList from the definitions file file. Shouldn't load more often than every 
        /// 10 minutes if no changes are made.
        /// </summary>
        public void Load()
        {   
            // Check to see if the definitions file has changed before actualy loading into memory
            if(DateTime.Now.Subtract(LastLoaded).TotalMinutes < 10)
                return;

            // The ten-minute check above runs without the lock, and only the file comparison and
            // rebuild are serialized. One thread reloads while others wait here; once it has set
            // LastLoaded, they return at the write-time check unless the file changed again.
            lock (this.locker)
            {
                // When ten minutes have passed but the file is unchanged, LastLoaded is not moved,
                // so every later call past the throttle reads the write time again until the file
                // changes.
                if (this.UserListUpdateTime <= LastLoaded) {
                    return;
                }
                // The lists are cleared first, so a reload of a changed file replaces the entries
                // already held.
                string xdata = System.IO.File.ReadAllText(EvbeDex.Web.WebPath.PhysicalAppPath + @"App_Data\Config\UserAgentDef.xml");
                // The read comes before the clears, so if the file cannot be read the exception
                // propagates with the previous rules still in place.
                this.Browsers.Clear();
                this.Platforms.Clear();
                this.Vendors.Clear();
                this.Spiders.Clear();
                MemoryStream fileStream = null;
                XmlTextReader reader = null;
                try
                {
                    fileStream = new MemoryStream(Encoding.ASCII.GetBytes(xdata), false);
                    reader = new XmlTextReader(fileStream);
                    // With no resolver set, the reader fetches nothing external that the document
                    // refers to.
                    reader.XmlResolver = null;

                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // A missing Expression attribute makes the setter's ToLower throw, and
                            // a non-numeric Order makes Convert.ToInt32 throw; either is reported
                            // and only that record is skipped. A missing Order becomes 0, since
                            // Convert.ToInt32 of a null string returns 0, so it sorts ahead of any
                            // positive Order.
                            try
                            {
                                // Element names other than these four, including any enclosing
                                // container elements, are read past without effect.
                                switch (reader.Name)
                                {
                                    case "Browser":
                                        var be = new BrowserExpression
                                                     {
                                                         Expression = reader.GetAttribute("Expression"),
                                                         Browser = reader.GetAttribute("Browser"),
                                                         BrowserVersion = reader.GetAttribute("BrowserVersion"),
                                                         Order = Convert.ToInt32(reader.GetAttribute("Order"))
                                                     };
                                        this.Browsers.Add(be);
                                        break;
                                    case "Platform":
                                        var pe = new PlatformExpression
                                                     {
                                                         Expression = reader.GetAttribute("Expression"),
                                                         Platform = reader.GetAttribute("Platform"),
                                                         PlatformVersion = reader.GetAttribute("PlatformVersion"),
                                                         Order = Convert.ToInt32(reader.GetAttribute("Order"))
                                                     };
                                        this.Platforms.Add(pe);
                                        break;
                                    case "Vendor":
                                        var ve = new VendorExpression
                                                     {
                                                         Expression = reader.GetAttribute("Expression"),
                                                         Vendor = reader.GetAttribute("Vendor"),
                                                         VendorVersion = reader.GetAttribute("VendorVersion"),
                                                         Order = Convert.ToInt32(reader.GetAttribute("Order"))
                                                     };
                                        this.Vendors.Add(ve);
                                        break;
                                    case "Spider":
                                        var se = new SpiderExpression
                                                     {
                                                         Expression = reader.GetAttribute("Expression"),
                                                         Name = reader.GetAttribute("Name"),
                                                         Order = Convert.ToInt32(reader.GetAttribute("Order"))
                                                     };
                                        this.Spiders.Add(se);
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "Could not load a record in UserAgentDef.xml", true, false);
                            }
                        }
                    }
                }
                finally {
                    // This cleanup also runs when Read throws on malformed XML; it closes the
                    // reader before the stream.
                    if (reader != null) {
                        reader.Close();
                    }

                    if (fileStream != null) {
                        fileStream.Close();
                    }
                }

                // Sorting uses ExpressionBase.CompareTo, which gives Lookup its first-match
                // priority.
                this.Browsers.Sort();
                this.Platforms.Sort();
                this.Vendors.Sort();
                this.Spiders.Sort();

                // Cleared after the rebuild so that entries computed with the old rules are looked
                // up again.
                lock (QuickList) {
                    QuickList.Clear();
                }

                // Reached only when parsing finishes; if the reader throws, LastLoaded keeps its
                // old value and a later call past the throttle tries the reload again.
                this.LastLoaded = DateTime.Now;
            }
        }

        // Determine the UserAgentInfo for a useragent
        private UserAgentInfo Lookup(string useragent) {
            var ua = new UserAgentInfo();
            // Load runs before matching, so a changed rule file is picked up on the next cache
            // miss. The string is then lowercased, matching the Expression setter so that rule
            // matching ignores case, and '+' becomes a space, as in form-encoded text.
            this.Load();
            // replace any plus's with spaces
            useragent = useragent.ToLower().Replace('+', ' ');

            // Always fetch spiders first
            foreach (SpiderExpression bre in this.Spiders)
            {
                if (bre.IsMatch(useragent))
                {
                    // A spider match skips the browser and platform rules entirely, so
                    // browserversion is blank and platform is left to the empty check below.
                    ua.isSpider = true;
                    ua.browserversion = "";
                    ua.browser = bre.Name;
                    break;
                }
            }

            if (!ua.isSpider)
            {
                // Use the specified UserAgentInfo strict order for the matches
                foreach (BrowserExpression bre in this.Browsers)
                {
                    if (bre.IsMatch(useragent))
                    {
                        ua.browser = bre.Browser;
                        ua.browserversion = bre.BrowserVersion;
                        break;
                    }
                }
                foreach (PlatformExpression pe in this.Platforms)
                {
                    if (pe.IsMatch(useragent))
                    {
                        // The version is appended after a space and the result trimmed, so
                        // Platform "windows" with an empty PlatformVersion gives "windows", not
                        // "windows ".
                        ua.platform = (pe.Platform + " " + pe.PlatformVersion).Trim();
                        break;
                    }
                }
            }

            // When no rule supplied a name, UNKNOWNAGENT is used, the same value ua_Blank carries.
            if (ua.browser.Length == 0)
                ua.browser = UNKNOWNAGENT;
            if (ua.platform.Length == 0)
                ua.platform = UNKNOWNAGENT;

            return ua;
        }

        /// <summary>
        /// Get the UserAgentInfo that matches the specified string.  If the string doesn't exist yet, it will be added to the library.
        /// </summary>
        /// <param name="useragent">The string to search for</param>
        /// <returns>The UserAgentInfo for the specified string.</returns>
        public UserAgentInfo GetUserAgentInfo(string useragent)
        {
            UserAgentInfo info = null;

            try {
                // Null or empty input returns the shared ua_Blank without touching the rules or
                // the cache.
                if (useragent.IsNullOrEmpty()) {
                    return this.ua_Blank;
                }

                // Read under the same lock that guards writes to the dictionary.
                lock (QuickList) {
                    // Keys are the raw strings, so agents differing only in case, or in '+' versus
                    // space, are cached separately even though Lookup gives them the same result.
                    if (QuickList.TryGetValue(useragent, out info)) {
                        return info;
                    }
                }
                // Lookup runs outside the lock, so two threads missing on the same key may both
                // compute it; the indexer assignment then overwrites rather than throwing as Add
                // would on a duplicate key.
                info = Lookup(useragent);
                lock (QuickList) {
                    QuickList[useragent] = info;
                }
            }
            catch {}

            return info;
        }
        #endregion

        #region Private Classes
        private class ExpressionBase : IComparable
        {
            private string _Expression = "";
            private string[] _ExpressionParts = new string[0];
            /// <summary>
            /// Rules built by Load always overwrite this from their Order attribute.
            /// </summary>
            public int Order = 1000;
            public string Expression {
                get { return this._Expression; }
                set {
                    // The value is lowercased and split on '*' and '?', so both act as wildcards
                    // for any run of characters, including none; "msie*windows" gives the parts
                    // "msie" and "windows".
                    this._Expression = value.ToLower();
                    this._ExpressionParts = this._Expression.Split('*', '?');
                }
            }
            /// <summary>
            /// Sorts by Order ascending; on equal Orders the longer expression comes first, so a
            /// more specific pattern is tried before a shorter one, and equal lengths fall back to
            /// string comparison. Example: Order 5 "firefox" against Order 5 "fire" gives 4 - 7 =
            /// -3, so "firefox" sorts first.
            /// </summary>
            public int CompareTo(object obj) {
                var eb = (ExpressionBase) obj;
                if (eb.Order != Order)
                    return Order.CompareTo(eb.Order);
                return this._Expression.Length == eb._Expression.Length
                    ? this._Expression.CompareTo(eb._Expression)
                    : (eb._Expression.Length - this._Expression.Length);
            }
            /// <summary>
            /// Each non-empty part must occur in order, each search starting where the previous
            /// match ended; the match is not anchored, so text may precede the first part and
            /// follow the last. Example: parts "msie" and "windows" match "mozilla/4.0 (msie 6.0;
            /// windows nt)". Empty parts are skipped, so an empty expression, or one made only of
            /// wildcards, matches every string.
            /// </summary>
            public bool IsMatch(string val) {
                var i = 0;

                foreach (var expr in this._ExpressionParts) {
                    if (expr.Length <= 0) {
                        continue;
                    }

                    var pos = val.IndexOf(expr, i);
                    if (pos == -1) {
                        return false;
                    }

                    i = pos + expr.Length;
                }

                return true;
            }
        }
        private class BrowserExpression : ExpressionBase
        {
            public string Browser = "";
            public string BrowserVersion = "";
        }
        private class PlatformExpression : ExpressionBase
        {
            public string Platform = "";
            public string PlatformVersion = "";
        }
        private class VendorExpression : ExpressionBase
        {
            public string Vendor = "";
            public string VendorVersion = "";
        }
        /// <summary>
        /// Lookup reports a matched spider's Name as the browser.
        /// </summary>
        private class SpiderExpression : ExpressionBase
        {
            public string Name = "";
        }
        #endregion
    }
}
