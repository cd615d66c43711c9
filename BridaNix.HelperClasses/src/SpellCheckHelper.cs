/*
 * Lists the spell-check dictionaries stored as .tdf files in the site's dictionary directory. Each
 * one is named by the native name of the culture its file name starts with, and the results come
 * back sorted by that name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using static BridaNix.MRS.HelperClasses.GlobalSettings;
using BridaNix.HelperClasses;

namespace BridaNix.HelperClasses
{
    public class SpellCheckHelper
    {
        private SpellCheckHelper() { }

        public class SpellCheckDictionaryInfo
        {
            public string CultureID;
            public string Filename;
            public string Name;            
            public string Path;
        }

        public static SpellCheckDictionaryInfo[] GetAvailableDictionaries()
        {
            List<SpellCheckDictionaryInfo> info = new List<SpellCheckDictionaryInfo>();
            DirectoryInfo dInfo = new DirectoryInfo(DynamicSiteInfo.DictionaryDirectory);
            System.Collections.SortedList sortedList = new System.Collections.SortedList(32);
            foreach (FileInfo file in dInfo.GetFiles("*.tdf"))
            {
                SpellCheckDictionaryInfo sInfo = new SpellCheckDictionaryInfo();
                // The culture code is the text before the first dot, so en-US.tdf gives en-US.
                string cultureString = file.Name.Split('.')[0];
                string culture = cultureString;
                // An unknown culture code makes the CultureInfo constructor throw, and the raw
                // code is then kept as the name.
                try
                {
                    System.Globalization.CultureInfo cInfo = new System.Globalization.CultureInfo(cultureString);
                    culture = cInfo.NativeName;
                }
                catch { }
                sInfo.CultureID = cultureString;
                sInfo.Name       = culture;
                sInfo.Filename   = file.Name;
                sInfo.Path       = file.FullName;
                // SortedList keys must be unique, so two files whose cultures have the same native
                // name make Add throw.
                sortedList.Add(culture, sInfo);
            }
            // Keys enumerate in sorted order, so the array is ordered by display name.
            foreach (string cultureKey in sortedList.Keys)
            {
                info.Add((SpellCheckDictionaryInfo)sortedList[cultureKey]);
            }
            
            return info.ToArray();
        }
    }
}
