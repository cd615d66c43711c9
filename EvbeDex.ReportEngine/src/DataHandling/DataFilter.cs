/*
 * Reads FilterOptions elements from an XML file into DataFilter objects and looks them up by
 * report GUID. LoadDataItems scans the file and takes reportGUID from each FilterOptions element's
 * attributes. It then hands the reader to LoadFilterContents, which walks forward to the closing
 * FilterOptions tag and collects each Filter element's name and visible attributes. Results build
 * up in rptFilters, so LoadDataItems must run before GetDataFilter can find anything, and calling
 * it again appends a second copy of every filter.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace EvbeDex.ReportEngine.DataHandling
{
    /// <summary>
    /// Name and Visible are filled independently, one entry per matching attribute, so they line up
    /// by index only when every Filter element carries both attributes.
    /// </summary>
    public class DataFilter
    {
        private string reportGUID;
        private List<string> name;
        private List<bool> visible;

        public DataFilter()
        {
            // Starts as an empty string rather than null, so GetDataFilter("") matches a filter
            // whose FilterOptions element had attributes but no reportGUID.
            this.reportGUID = "";
            this.name = new List<string> { };
            this.visible = new List<bool>();
        }
        public string ReportGUID
        {
            get
            {
                return this.reportGUID;
            }
            set
            {
                this.reportGUID = value;
            }
        }
        public List<string> Name
        {   
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        public List<bool> Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                this.visible = value;
            }
        }
    }

    public class DataFilterHandler
    {
        private List<DataFilter> rptFilters;
        private string xmlFileUrl;
        public DataFilterHandler()
        {
            this.rptFilters = new List<DataFilter>();
            this.xmlFileUrl = "";
        }
        public DataFilterHandler(string xmlFileUrl)
        {
            this.rptFilters = new List<DataFilter>();
            this.xmlFileUrl = xmlFileUrl;
        }
        public void LoadDataItems()
        {
            XmlTextReader xmlRead = new XmlTextReader(xmlFileUrl);
            // A null resolver keeps the reader from fetching external resources, such as DTDs,
            // that the file refers to.
            xmlRead.XmlResolver = null;
            try
            {
                while (xmlRead.Read())
                {
                    // Any node named FilterOptions without attributes, including an end tag, is
                    // skipped and produces no filter.
                    if (xmlRead.Name == "FilterOptions")
                    {
                        // Found a data source... Now create a new DataSource Class to put the
                        // found attributes in it.
                        if (xmlRead.HasAttributes)
                        {
                            DataFilter tempDF = new DataFilter();
                            // Read before the reader moves onto the attributes.
                            bool isEmpty = xmlRead.IsEmptyElement;

                            while (xmlRead.MoveToNextAttribute())
                            {
                                if (xmlRead.Name == "reportGUID")
                                {
                                    tempDF.ReportGUID = xmlRead.Value;
                                }
                            }

                            // The reader is left on the last attribute here. The next Read moves
                            // on to the children of FilterOptions; an empty element has none.
                            if (!isEmpty)
                                LoadFilterContents(xmlRead, tempDF);

                            rptFilters.Add(tempDF);
                        }
                    }
                }
            }
            catch (System.Exception)
            {                
                // Rethrows the exception unchanged; the finally block still closes the file.
                throw;
            }
            finally
            {
                xmlRead.Close();
                xmlRead = null;
            }
        }

        public DataFilter GetDataFilter(string reportGuid)
        {
            // Linear search that returns the first filter whose GUID matches exactly. It returns
            // null when none does, including before LoadDataItems has run.
            for (int i = 0; i < rptFilters.Count; i++)
            {
                if (rptFilters[i].ReportGUID == reportGuid)
                {
                    return rptFilters[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Entered with the reader on the last attribute of FilterOptions, whose Name is that
        /// attribute's name, so the loop runs at least once. Each pass reads one node. Reaching the
        /// closing FilterOptions tag ends the loop, and LoadDataItems' next Read moves past it.
        /// </summary>
        private void LoadFilterContents(XmlTextReader xmlRead, DataFilter df)
        {
            // Stops at the closing FilterOptions tag or at the end of the file.
            while (xmlRead.Name != "FilterOptions")
            {
                if (!xmlRead.Read())
                {
                    break;
                }
                
                // add members to list
                if(xmlRead.Name == "Filter")
                {
                    while (xmlRead.MoveToNextAttribute())
                    {
                        string text = xmlRead.Value;
                        // Underscores become spaces in every attribute value, so name="Call_Count"
                        // is stored as "Call Count"; the visible value is compared after this
                        // replacement.
                        text = text.Replace('_', ' ');
                        switch (xmlRead.Name)
                        {
                            case "name":
                                df.Name.Add(text);
                                break;
                            case "visible":
                                // Anything not matching "TRUE" adds false, while a Filter with no
                                // visible attribute adds nothing to Visible.
                                if (text.EqualsInvariant("TRUE"))
                                {
                                    df.Visible.Add(true);
                                }
                                else
                                {
                                    df.Visible.Add(false);
                                }
                                break;
                        }
                    }
                }
            }
        }
        public List<DataFilter> RptFilters 
        {
            get
            {
                return this.rptFilters;
            }
            set
            {
                rptFilters = value;
            }
        }
        public string XmlFileUrl
        {
            get
            {
                return this.xmlFileUrl;
            }
            set
            {
                xmlFileUrl = value;
            }
        }
    }
}
