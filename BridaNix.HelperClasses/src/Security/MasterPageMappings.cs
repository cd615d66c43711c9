/*
 * Maps request paths to master page file names, using a text file in App_Data. The parsed table is
 * kept in the ASP.NET cache under a fixed key with a dependency on that file, so editing the file
 * drops the entry and the next lookup reloads it. GetMasterPage resolves a path by exact match or
 * else by the longest matching prefix. It then stores the answer back into the cached table under
 * that path, guarded by the same lock used for loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Caching;
using EvbeDex.Web;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Security
{
    public class MasterPageMappings
    {
        private const string cacheKey = "{B8242DD9-9340-4a8c-8513-FA212FD67325}";
        
        private static readonly object cacheLocker = new object();

        private static string Filename
        {
            get { return WebPath.PhysicalAppPath + @"App_Data/MasterPageList.txt"; }
        }

        private static Dictionary<string,string> MasterPageHash 
        {
            get 
            {   
                // This is a double-checked lookup: the cache is read without the lock first, then
                // read again inside it, so only one thread loads the file when the entry is
                // missing.
                Dictionary<string,string> masterPageHash = HttpRuntime.Cache[cacheKey] as Dictionary<string,string>;

                if (masterPageHash == null)
                {
                    lock (cacheLocker)
                    {
                        masterPageHash = HttpRuntime.Cache[cacheKey] as Dictionary<string,string>;

                        if (masterPageHash == null)
                        {
                            masterPageHash = LoadMasterPageHash(Filename);

                            HttpRuntime.Cache.Insert(cacheKey, masterPageHash, new CacheDependency(Filename));
                        }
                    }
                }

                return masterPageHash;
            }
        }


        /// <summary>
        /// Loads all the mappings
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private static Dictionary<string, string> LoadMasterPageHash(string filename)
        {
            var result = new Dictionary<string, string>();

            foreach (var line in File.ReadAllLines(filename))
            {
                // All spaces and tabs are removed, not just trimmed, so " /Admin/ | Admin "
                // becomes key "/admin/" with value "Admin.master". Blank lines and lines starting
                // with "--" are skipped, and lines without exactly one '|' are ignored. A later
                // line with the same key replaces an earlier one.
                string work = line.Replace(" ", "").Replace("\t", "").Trim();
                if (work.Length > 0 && !work.StartsWith("--"))
                {
                    string[] parts = work.Split('|');
                    if (parts.Length == 2)
                    {
                        result[parts[0].ToLowerInvariant()] = parts[1] + ".master";
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the master page for the request
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetMasterPage(HttpContext context)
        {
            var hash = MasterPageHash;

            string url = context.Request.Url.AbsolutePath;
            string appPath = WebPath.VirtualAppPath;
            // Drops as many leading characters as the application's virtual path has. With app
            // path "/app", "/app/Admin/x.aspx" becomes "/Admin/x.aspx" before lowercasing.
            if (url.Length > appPath.Length)
                url = url.Substring(appPath.Length);

            url = url.ToLowerInvariant();

            string masterpage;
            // The table is read under the same lock that guards the writes below, since a read
            // during another thread's insert can fail or return a wrong entry.
            lock (cacheLocker)
            {
                if (hash.TryGetValue(url, out masterpage))
                    return masterpage;

                // With keys "/admin/" and "/admin/reports/", the path "/admin/reports/a.aspx"
                // picks "/admin/reports/". If no key is a prefix, bestKey stays empty, and
                // masterpage is null unless an empty key was loaded.
                string bestKey = "";
                foreach (string key in hash.Keys)
                {
                    if (key.Length > bestKey.Length && url.StartsWith(key))
                        bestKey = key;
                }
                hash.TryGetValue(bestKey, out masterpage);

                // The result, null included, is stored under the exact path so repeat requests hit
                // the first lookup. These entries go away with the rest when the file changes and
                // the cache entry is dropped.
                hash[url] = masterpage;
            }

            return masterpage;
        }

    }
}
