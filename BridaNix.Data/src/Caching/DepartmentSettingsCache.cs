/*
 * Caches each department's settings as a name-to-value dictionary under a per-department key with
 * a lifetime of 300, and offers typed readers over it. Every getter goes through
 * GetAllByDepartment, which rebuilds the dictionary from the department's setting rows on a miss.
 * Names are upper-cased both when stored and when looked up, so matching ignores case. Missing or
 * unparsable values fall back to a default.
 */
using System;
using System.Collections.Generic;

namespace BridaNix.Data.Caching
{
    public class DepartmentSettingsCache
    {
        private const string cachekey = "Data.Caching.DepartmentSettingsCache";

        public static void Clear()
        {
            // Each per-department key begins with cachekey, so a prefix clear covers every
            // department.
            CacheObject.ClearStartingWith(cachekey);
        }
        public static void ClearForDepartment(int departmentID)
        {
            CacheObject.ClearStartingWith(cachekey + "_" + departmentID);
        }

        public static Dictionary<string, string> GetAllByDepartment(int departmentID)
        {
            // The `as` cast yields null both on a cache miss and on an entry of another type, and
            // either way the dictionary is rebuilt.
            Dictionary<string, string> settings = CacheObject.Get(cachekey + "_" + departmentID) as Dictionary<string, string>;
            if (settings == null)
            {
                settings = new Dictionary<string, string>();
                foreach (DepartmentSettingEntity dse in DepartmentSettingEntity.GetByDepartmentID(departmentID))
                    settings[dse.SettingName.ToUpperInvariant()] = dse.SettingValue;
                CacheObject.Add(cachekey + "_" + departmentID, settings, 300);
            }
            return settings;
        }

        public static string GetSetting(int departmentID, DepartmentSettingEntity.Keys setting)
        {
            string val;
            Dictionary<string, string> dic = GetAllByDepartment(departmentID);
            dic.TryGetValue(setting.ToString().ToUpperInvariant(), out val);
            // An absent key gives an empty string, never null.
            return val ?? "";
        }

        public static bool GetBoolSetting(int departmentID, DepartmentSettingEntity.Keys setting, bool defaultVal)
        {
            string val;
            Dictionary<string, string> dic = GetAllByDepartment(departmentID);
            if (!dic.TryGetValue(setting.ToString().ToUpperInvariant(), out val))
                return defaultVal;
            bool parsedVal = false;
            // bool.TryParse accepts only "true" or "false" in any letter case, so values like "1"
            // or "yes" return defaultVal.
            if (!bool.TryParse(val, out parsedVal))
                return defaultVal;
            return parsedVal;
        }
        public static bool GetBoolSetting(int departmentID, DepartmentSettingEntity.Keys setting)
        {
            return GetBoolSetting(departmentID, setting, false);
        }

        public static int GetIntSetting(int departmentID, DepartmentSettingEntity.Keys setting, int defaultVal)
        {
            string val;
            Dictionary<string, string> dic = GetAllByDepartment(departmentID);
            if (!dic.TryGetValue(setting.ToString().ToUpperInvariant(), out val))
                return defaultVal;
            int parsedVal = 0;
            // int.TryParse also fails on overflow, so "3000000000" returns defaultVal rather than
            // wrapping.
            if (!int.TryParse(val, out parsedVal))
                return defaultVal;
            return parsedVal;
        }
        public static int GetIntSetting(int departmentID, DepartmentSettingEntity.Keys setting)
        {
            // The overloads without a default treat a missing or unparsable value as 0.
            return GetIntSetting(departmentID, setting, 0);
        }

        public static long GetLongSetting(int departmentID, DepartmentSettingEntity.Keys setting, long defaultVal)
        {
            string val;
            Dictionary<string, string> dic = GetAllByDepartment(departmentID);
            if (!dic.TryGetValue(setting.ToString().ToUpperInvariant(), out val))
                return defaultVal;
            long parsedVal = 0;
            if (!long.TryParse(val, out parsedVal))
                return defaultVal;
            return parsedVal;
        }
        public static long GetLongSetting(int departmentID, DepartmentSettingEntity.Keys setting)
        {
            return GetLongSetting(departmentID, setting, 0);
        }
    }
}
