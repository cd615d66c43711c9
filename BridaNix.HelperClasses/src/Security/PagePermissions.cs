/*
 * Maps request paths to comma-separated role lists read from a text file under App_Data, and
 * answers user permission questions through the role permission entities. The file is parsed into
 * a dictionary kept in the ASP.NET runtime cache. GetRolesForPage strips the application's virtual
 * path, lowercases the rest, and falls back to the longest matching key prefix, storing each
 * answer under the exact path for later lookups. The area and action checks go through
 * EffectiveRolePermissions without a session.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using EvbeDex.Web;
using BridaNix.Data.Enums;
using BridaNix.Business;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Security
{
    public class PagePermissions
    {

        #region Path and file retreival
        private static string Filename
        {
            get
            {
                return WebPath.PhysicalAppPath + "App_Data/PagePermissions.txt";
            }
        }

        private static readonly object cacheLocker = new object();
        private const string cacheKey = "{6CDFC525-2325-40a3-90D6-99572182D814}";
        private static Dictionary<string, string> PermissionHash
        {
            get
            {
                // The first read takes no lock; the read is repeated inside the lock so only one
                // thread loads the file when the entry is missing.
                Dictionary<string, string> theDictionary = System.Web.HttpRuntime.Cache[cacheKey] as Dictionary<string, string>;
                if (null != theDictionary)
                    return theDictionary;

                lock (cacheLocker)
                {
                    theDictionary = System.Web.HttpRuntime.Cache[cacheKey] as Dictionary<string, string>;
                    if (null != theDictionary)
                        return theDictionary;

                    theDictionary = LoadPermissionHash(Filename);
                    // The file dependency evicts the entry when the file changes, so the next
                    // access reloads it.
                    System.Web.HttpRuntime.Cache.Insert(cacheKey, theDictionary, new System.Web.Caching.CacheDependency(Filename));
                    return theDictionary;
                }
            }
        }

        private static Dictionary<string, string> LoadPermissionHash(string filename)
        {
            var theDictionary = new Dictionary<string, string>();
            foreach (string rawLine in File.ReadAllLines(filename))
            {
                // All spaces and tabs are removed, so paths and roles cannot contain whitespace;
                // for example " /Admin/ | Admin, Editor " gives key "/admin/" and value
                // "Admin,Editor".
                string line = rawLine.Replace(" ", "").Replace("\t","").Trim();
                if (line.Length > 0 && !line.StartsWith("--"))
                {
                    //  line pattern:  path | role,role,role
                    string[] parts = line.Split('|');
                    // Lines without exactly one '|' are skipped, and a later line for the same
                    // path overwrites an earlier one.
                    if (parts.Length == 2)
                        theDictionary[parts[0].ToLowerInvariant()] = parts[1];
                }
            }
            return theDictionary;
        }

        public static string GetRolesForPage(HttpContext context)
        {
            Dictionary<string, string> theDictionary = PermissionHash;
            string theCurrentPath = context.Request.Url.AbsolutePath;
            string appPath = WebPath.VirtualAppPath;
            // With a virtual app path of "/site", the path "/site/Admin/Page.aspx" becomes
            // "/admin/page.aspx" after the lowercasing below.
            if (theCurrentPath.Length > appPath.Length)
                theCurrentPath = theCurrentPath.Substring(appPath.Length);
            theCurrentPath = theCurrentPath.ToLowerInvariant();
            string answer;
            //  Dictionary is not thread safe while we write to it, so reads take the lock too.
            lock (cacheLocker)
            {
                if (theDictionary.TryGetValue(theCurrentPath, out answer))
                    return answer;

                // The longest key that prefixes the path wins, so "/admin/" beats "/"; if no key
                // matches, the answer is null unless the file defines an empty path.
                string longestKey = "";
                foreach (string key in theDictionary.Keys)
                {
                    if (key.Length > longestKey.Length && theCurrentPath.StartsWith(key))
                        longestKey = key;
                }
                theDictionary.TryGetValue(longestKey, out answer);
                // A null answer is stored too, so later requests for the same path skip the prefix
                // scan.
                theDictionary[theCurrentPath] = answer ;//   now cache the result for next time
                return answer;
            }
        }
        #endregion


        #region Role Permissions
        public static List<RolePermissionEntity> GetRolePermisionsForArea(int roleId, RolePermissionsArea area)
        {
            return new List<RolePermissionEntity>();
        }

        public static RoleAreaPermissionEntity GetRoleAreaPermissionsForArea(RolePermissionsArea area)
        {
            return new RoleAreaPermissionEntity();
        }

        public static bool CanUserViewArea(int userId, RolePermissionsArea area)
        {
            // True if any action type in the area passes the check for the user; an area with no
            // action types gives false.
            return RolePageActionPermissionTypeEntity.GetByRolePermisisonsArea(area).Exists(type => EffectiveRolePermissions.HasPermissionNoSession(userId, area, (RolePageActionPermissionTypes)type.RolePageActionPermissionTypeID, null, null));
        }

        public static bool CanUserPerformAction(int userId, RolePageActionPermissionTypes pageAction)
        {
            // The action's own entity supplies the area it belongs to.
            return EffectiveRolePermissions.HasPermissionNoSession(userId, (RolePermissionsArea)RolePageActionPermissionTypeEntity.Get((int)pageAction).RolePermissionsArea, pageAction, null, null);
        }
        #endregion
    }
}
