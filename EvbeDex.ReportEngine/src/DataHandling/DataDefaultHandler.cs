using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace EvbeDex.ReportEngine.DataHandling
{
    /// <summary>
    /// Class that handles all defaults, globals and mixed settings for all generated
    /// reports. Those settings are then passed into each of the sets as they display
    /// the information. This class holds specifications defined in the XML definition
    /// for the users needs.
    /// </summary>
    public class DataDefaultHandler
    {
        private List<DataDefault> globalDefaults;
        private DataGlobal globalSettings;
        private string xmlFileUrl;

        /// <summary>
        /// Default constructor. A reference to a set of default properties for the report can be passed to it to 
        /// populate a list of defaults and their properties. The default property objects are stored
        /// in a list.
        /// </summary>
        /// <param name="xmlFileUrl">The string value of the report's XML file location.</param>
        public DataDefaultHandler(string xmlFileUrl)
        {
            globalDefaults = new List<DataDefault>();
            globalSettings = new DataGlobal();
            this.xmlFileUrl = xmlFileUrl;
        }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public DataDefaultHandler()
        {
            globalDefaults = new List<DataDefault>();
            globalSettings = new DataGlobal();
            xmlFileUrl = "";
        }

        /// <summary>
        /// Loads all the data items in the XML file for defaults.
        /// </summary>
        public void LoadDataItems()
        {
            XmlTextReader xmlRead = new XmlTextReader(xmlFileUrl);
            // A null resolver means external entities and DTDs named in the definition file are
            // not fetched while reading.
            xmlRead.XmlResolver = null;

            try
            {
                while (xmlRead.Read())
                {
                    //Get all global data first to use with defaults
                    if (xmlRead.Name == "Global")
                    {
                        LoadGlobalData(xmlRead);
                    }
                    else if (xmlRead.Name == "GlobalDefault")
                    {
                        DataDefault dataDef = new DataDefault();
                        // The reader indexer returns null for an attribute that is not present, so
                        // DefaultId or FriendlyName may be null.
                        dataDef.DefaultId = xmlRead["id"];
                        dataDef.FriendlyName = xmlRead["friendlyName"];

                        LoadDefaultItem(xmlRead, dataDef);

                        globalDefaults.Add(dataDef);
                    }
                }
            }
            catch (Exception)
            {
                // Rethrowing keeps the original stack trace. The finally block still closes the
                // file when parsing fails.
                throw;
            }
            finally
            {
                xmlRead.Close();
                xmlRead = null;
            }
        }

        /// <summary>
        /// Handles loading all data for group defined defaults.
        /// </summary>
        /// <param name="xmlRead">XmlTextReader to be read for the item.</param>
        /// <param name="dd">DataDefault object reference that is passed and edited.</param>
        private void LoadDefaultItem(XmlTextReader xmlRead, DataDefault dd)
        {
            // The loop stops at the first end tag of any element, so it assumes the Table and
            // Chart loaders consume their own content up to and including their end tags.
            while (xmlRead.NodeType != XmlNodeType.EndElement) //Stop when reached the end of the item
            {
                if (xmlRead.NodeType == XmlNodeType.Element)
                {
                    switch (xmlRead.Name)
                    {
                        case "Table":
                            dd.Table.LoadTable(xmlRead, null);

                            break;
                        case "Chart":
                            dd.Chart.LoadChart(xmlRead, null);

                            break;
                    }
                }

                // The reader advances only after the switch has run, so the start tag passed in
                // from LoadDataItems is itself checked by the switch.
                xmlRead.Read();
            }
        }

        /// <summary>
        /// Handles loading all data for the global defaults
        /// </summary>
        /// <param name="xmlRead">XmlTextReader to be read for the item.</param>
        private void LoadGlobalData(XmlTextReader xmlRead)
        {
            while (xmlRead.NodeType != XmlNodeType.EndElement) //Stop when reached the end of the item
            {
                if (xmlRead.NodeType == XmlNodeType.Element)
                {
                    switch (xmlRead.Name)
                    {
                        //Should only be dealing with tables and charts in here for definition
                        case "Table":
                            globalSettings.Table.LoadTable(xmlRead, null);

                            break;
                        case "Chart":
                            globalSettings.Chart.LoadChart(xmlRead, null);

                            break;
                        case "CustomFooters":
                            // Moving onto the attributes leaves the reader on an attribute node.
                            // The following Read returns it to the element content.
                            while (xmlRead.MoveToNextAttribute())
                            {
                                if (xmlRead.Name == "nameColSpan")
                                {
                                    globalSettings.CustomFooterNameColSpan = xmlRead.Value;
                                }
                            }

                            break;
                    }
                }

                xmlRead.Read();
            }
        }

        /// <summary>
        /// Gets the default set in the global defaults list specified from the given id.
        /// </summary>
        /// <param name="id">The string id of the default property set to grab.</param>
        /// <returns>Null if does not exist, the DataDefault object if does exist.</returns>
        public DataDefault GetDefaultSet(string id)
        {
            // This is a linear search, and with duplicate ids the first one loaded wins.
            for (int i = 0; i < globalDefaults.Count; i++)
            {
                if (globalDefaults[i].DefaultId == id)
                {
                    return globalDefaults[i];
                }
            }

            return null;
        }

        public List<DataDefault> GlobalDefaults
        {
            get { return globalDefaults; }
            set { globalDefaults = value; }
        }

        public DataGlobal GlobalSettings
        {
            get { return globalSettings; }
            set { globalSettings = value; }
        }

        public string XmlFileUrl
        {
            get { return xmlFileUrl; }
            set { xmlFileUrl = value; }
        }
    }
}
