using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace BridaNix.HelperClasses.Interface
{
    /// <summary>
    /// A representation of the grid configuration object
    /// </summary>
    public class GridColumnDefinition
    {
        /// <summary>
        /// The cache key for the XML definition in HttpContext
        /// </summary>
        private const string CacheKey = "GridColumnDefinition_AA1965BE7DD746bdAA3E746CD3CBD75C";

        /// <summary>
        /// The grid definitions dictionary of column configurations (inner dictionary) by groupKey/id - example: ["users"] -> ["email"] -> GridColumnConfig class object
        /// </summary>
        public readonly Dictionary<string, Dictionary<string, GridColumnConfig>> Items;

        /// <summary>
        /// Constructor where GridColumnDefinitions will initialize and pull information from the selected XML file
        /// </summary>
        /// <param name="path">The physically file location path from where the GridColumnDefinitions will be pulled</param>
        public GridColumnDefinition(string path)
        {
            // Page and column keys are compared ignoring case. Without an HttpContext this
            // instance keeps an empty dictionary and the file is never read.
            Items = new Dictionary<string, Dictionary<string, GridColumnConfig>>(StringComparer.OrdinalIgnoreCase);
            var httpContext = HttpContext.Current;
            if (httpContext == null)
            {
                return;
            }

            // If file has already been cached then return     
            var cachedObj = httpContext.Cache[CacheKey];
            // The cache key is fixed, so a cached result is reused whatever path is passed. Items
            // then refers to the shared cached dictionary, so changes made through any instance
            // show in all of them until it expires.
            if (cachedObj != null)
            {
                Items = (Dictionary<string, Dictionary<string, GridColumnConfig>>)cachedObj;
                return;
            }

            // Otherwise read and reinsert into the Cache
            var document = XDocument.Load(path);

            // Sorting by pageID keeps each page's columns adjacent, which the loop relies on. It
            // starts a new inner dictionary whenever the page changes, so a page appearing in two
            // separate runs would replace its earlier columns. A missing pageID or id attribute
            // throws when the query is enumerated.
            var columns = from def in document.Elements().Elements("Columns")
                          from c in def.Elements("Column")
                          orderby def.Attribute("pageID").Value, c.Attribute("id").Value
                          select new { Category = def.Attribute("pageID").Value, Column = c };

            var config = (string)null;
            var colDefs = (Dictionary<string, GridColumnConfig>)null;
            foreach (var c in columns)
            {
                if (c.Category != config || config == null)
                {
                    config = c.Category ?? "";
                    colDefs = new Dictionary<string, GridColumnConfig>(StringComparer.OrdinalIgnoreCase);
                    Items[config] = colDefs;
                }
                var myCol = new GridColumnConfig();
                var atts = from a in c.Column.Attributes()
                           select new
                           {
                               Name = a.Name.LocalName,
                               Value = a.Value
                           };
                foreach (var a in atts)
                {
                    if (a.Name.EqualsInvariant("id"))
                    {
                        // Ids are lowercased, and a later column with the same id on a page
                        // replaces the earlier one.
                        myCol.ID = a.Value.ToLowerInvariant();
                    }
                    else if (a.Name.EqualsInvariant("type"))
                    {
                        myCol.Type = a.Value;
                    }
                    else if (a.Name.EqualsInvariant("default"))
                    {
                        // A value that does not match "true" sets both flags false. A column
                        // without the attribute keeps the GridColumnConfig defaults.
                        myCol.IsDefault = a.Value.EqualsInvariant("true");
                        myCol.IsSelected = a.Value.EqualsInvariant("true");
                    }
                    else if (a.Name.EqualsInvariant("datafield"))
                    {
                        myCol.DataField = a.Value;
                    }
                    else if (a.Name.EqualsInvariant("headertext"))
                    {
                        myCol.HeaderText = a.Value;
                    }
                    else if (a.Name.EqualsInvariant("headerresourceid"))
                    {
                        // headertext and headerresourceid both set HeaderText, so whichever
                        // appears later on the element wins.
                        myCol.HeaderText = EvbeDex.Common.ResourceManager.GetGlobalResourceString(a.Value);
                    }
                    else
                    {
                        // Unrecognised attributes are kept by local name, with any namespace
                        // dropped.
                        myCol.Attributes[a.Name] = a.Value;
                    }
                }
                colDefs[myCol.ID] = myCol;
            }

            // The expiry is an absolute 15 minutes from insertion. After that, the next
            // construction reloads the file.
            httpContext.Cache.Insert(CacheKey, Items, null, DateTime.UtcNow.AddMinutes(15), System.Web.Caching.Cache.NoSlidingExpiration);
        }
    }
}
