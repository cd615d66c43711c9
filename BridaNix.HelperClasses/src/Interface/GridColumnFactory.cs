/*
 * Builds the column lists for the ticket, chat and who's-on grids from definitions in
 * App_Data\GridColumnDefinitions.xml, overlaid with each user's saved choice of visible columns.
 * GetAll clones a page's definitions and sets IsSelected on every column from the user's setting
 * string. GenerateColumns turns the selected ones into grid columns. SetAll writes the choices
 * back in the comma-separated "key=1/0" form that GetAll parses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Utilities;
using BridaNix.MRS.HelperClasses;

using EvbeDex.Data;

using EvbeDex.Common;
using EvbeDex.Common.Logging;
using EvbeDex.Web;

using EvbeDex.HyperControls;

using BridaNix.Data.SpecialQueries;

using Telerik.Web.UI;

using System.Web.UI.WebControls;

namespace BridaNix.HelperClasses.Interface
{
    public class GridColumnFactory
    {
        /// <summary>
        /// Pages other than tickets, chats and who's-on throw here, so GetAll, GenerateColumns and
        /// SetAll fail for them.
        /// </summary>
        private static UserSettingEntity.Keys GetSettingKey(PageIDType pageID)
        {
            switch (pageID)
            {
                case PageIDType.frmTickets: return UserSettingEntity.Keys.TicketColumns;
                case PageIDType.frmChats: return UserSettingEntity.Keys.ChatColumns;
                case PageIDType.frmWhosOn: return UserSettingEntity.Keys.WhosOnColumns;
            }
            throw new Exception("Cannot save a user setting for this pageID");
        }

        /// <summary>
        /// Copies each definition into a new GridColumnConfig, so GetAll sets IsSelected on the
        /// copies and not on the objects GetDefinition returned.
        /// </summary>
        private static Dictionary<string, GridColumnConfig> GetClone(PageIDType pageID)
        {
            Dictionary<string, GridColumnConfig> source = GetDefinition(pageID);

            Dictionary<string, GridColumnConfig> clone = new Dictionary<string, GridColumnConfig>();
            foreach (KeyValuePair<string, GridColumnConfig> kvp in source)
            {
                clone[kvp.Key] = new GridColumnConfig()
                {
                    ID = kvp.Value.ID,
                    DataField = kvp.Value.DataField,
                    HeaderText = kvp.Value.HeaderText,
                    IsDefault = kvp.Value.IsDefault,
                    IsSelected = kvp.Value.IsSelected,
                    Type = kvp.Value.Type,
                    Attributes = kvp.Value.Attributes
                };
            }
            return clone;
        }

        private static Dictionary<string, GridColumnConfig> GetDefinition(PageIDType pageID)
        {
            Dictionary<string, GridColumnConfig> cols = new Dictionary<string, GridColumnConfig>();

            // The XML file is read on every call. A page with no entry under its enum name yields
            // an empty dictionary, and then no columns are generated.
            GridColumnDefinition gcd = new GridColumnDefinition(WebPath.PhysicalAppPath + @"App_Data\GridColumnDefinitions.xml");
            string pageName = Enum.GetName(typeof(PageIDType), pageID);
            if (gcd.Items.ContainsKey(pageName))
                cols = gcd.Items[pageName];

            return cols;
        }

        /// <summary>
        /// Returns the definitions uncloned, with IsSelected as GridColumnDefinition set it and
        /// without the user's saved choice.
        /// </summary>
        public static Dictionary<string, GridColumnConfig> GetDefaultColumns(PageIDType pageID)
        {
            return GetDefinition(pageID);
        }

        public static List<HGDataColumn> GenerateColumns(PageIDType pageID)
        {
            List<HGDataColumn> cols = new List<HGDataColumn>();

            Dictionary<string, GridColumnConfig> columns = GetAll(pageID);
            foreach (KeyValuePair<string, GridColumnConfig> kvp in columns.Where(p => p.Value.IsSelected))
            {
                cols.Add(kvp.Value.Generate());
            }

            return cols;
        }

        /// <summary>
        /// Gets all available columns for the grid, and marks those selected for display as 'Selected'
        /// </summary>
        /// <param name="pageID">The client id of the grid (page) to act upon</param>
        /// <returns>A dictionary of Columns (definition) indexed by the data column type</returns>
        public static Dictionary<string, GridColumnConfig> GetAll(PageIDType pageID)
        {
            Dictionary<string, GridColumnConfig> clone = GetClone(pageID);
            if (clone == null) return null;

            Dictionary<string, GridColumnConfig> all = new Dictionary<string, GridColumnConfig>();

            // The saved string is either a plain list of column keys or the "key=1,key=0" form
            // SetAll writes. An empty string keeps the IsSelected values from the definitions.
            string selected = BridaNix.Data.Caching.UserSettingsCache.GetSetting(UserHelper.ManagementUser.UserID, GetSettingKey(pageID));
            if (selected.Length == 0)
            {
                all = clone;
            }
            else
            {
                // Without any '=' the string is a plain list. Every column is first unselected, so
                // only listed keys end up selected: "subject,status" selects those two and clears
                // the rest.
                if (!selected.Contains("="))
                {
                    foreach (KeyValuePair<string, GridColumnConfig> item in clone)
                    {
                        GridColumnConfig col = item.Value;
                        col.IsSelected = false;
                        all[item.Key] = col;
                    }
                }

                string[] input = selected.Split(',');
                foreach (string entry in input)
                {
                    string[] entryParts = entry.Split('=');
                    int count = entryParts.Count();
                    if (count == 0) continue;

                    // Keys are lowercased before lookup, so only definition keys that are already
                    // lowercase can match. Unknown keys are ignored.
                    string type = entryParts[0].ToLowerInvariant();
                    if (clone.ContainsKey(type))
                    {
                        GridColumnConfig col = clone[type];
                        col.IsSelected = true;
                        all[type] = col;

                        // A nonzero number selects the column, and zero or a non-number unselects
                        // it: "status=1" shows it, while "status=0" or "status=x" hides it. A
                        // later duplicate overrides an earlier one.
                        if (count > 1)
                        {
                            int enabled = 0;
                            int.TryParse(entryParts[1], out enabled);
                            all[type].IsSelected = enabled != 0;
                        }
                    }
                }

                // Columns the saved string does not mention are added unselected, so the result
                // holds every defined column.
                foreach (KeyValuePair<string, GridColumnConfig> item in clone)
                {
                    GridColumnConfig col = item.Value;
                    if (!all.ContainsKey(item.Key))
                    {
                        col.IsSelected = false;
                        all[item.Key] = col;
                    }
                }
            }
            return all;
        }

        /// <summary>
        /// Writes every passed key with 1 or 0. Keys are written as given, while GetAll lowercases
        /// them when reading.
        /// </summary>
        public static void SetAll(PageIDType pageID, Dictionary<string, GridColumnConfig> ColumnConfigs)
        {
            List<string> selected = new List<string>();

            foreach (KeyValuePair<string, GridColumnConfig> kvp in ColumnConfigs)
                selected.Add(kvp.Key + "=" + (kvp.Value.IsSelected ? "1" : "0"));

            UserSettingEntity.SetSetting(UserHelper.ManagementUser.UserID, GetSettingKey(pageID), string.Join(",", selected.ToArray()));
        }
    }
}
