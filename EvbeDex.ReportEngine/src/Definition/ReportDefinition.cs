/*
 * Parses a report definition XML file into two parts: a header and a layout. The header holds the
 * id, title, friendly name, autoload flag, default time frame, custom variables and a default data
 * set; the layout holds rows, columns, user options, tables and charts. LoadReportHeader makes its
 * own pass and stops after the Header element, and LoadReport makes a separate full pass in
 * document order. During LoadReport, currentRow and currentCol act as a cursor: Row and Column
 * elements advance it, and LoadTableInfo and LoadChartInfo stamp each table or chart with the
 * cursor's position at that moment. User options come from explicit Option elements or are
 * generated from a data item by LoadUserOptionHeader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Xml;
using System.Xml.Schema;

using EvbeDex.ReportEngine.DataHandling;
using EvbeDex.ReportEngine.Definition;

namespace EvbeDex.ReportEngine.Definition
{
    public class ReportDefinition
    {
        #region Declarations

        private List<ReportTableConfig> tableConfig;
        private List<ReportChartConfig> chartConfig;
        /// <summary>
        /// Holds any options generated by LoadUserOptionHeader and those read from Option elements,
        /// in document order.
        /// </summary>
        private List<UserOption> rptOptions;
        private List<ReportRow> rptRows;
        /// <summary>
        /// Filled from CustomVariables attributes by LoadReportHeader; the copy constructor shares
        /// this dictionary object with its source.
        /// </summary>
        private Dictionary<string, string> customVariables;

        private DataDefault dataDefault;
        private string theme;
        private string xmlFileUrl;
        private string reportID;
        private string reportTitle;
        private string reportFriendlyName;
        private bool isReportAutoLoad;
        private string defaultTimeFrame;

        /// <summary>
        /// currentRow and currentCol form a 1-based cursor into rptRows and the current row's
        /// columns; 0 means no Row or Column has been read yet.
        /// </summary>
        private int currentRow;
        /// <summary>
        /// maxRows counts the Row elements read, and maxCols is the largest column count of any
        /// single row.
        /// </summary>
        private int maxRows;
        private int currentCol;
        private int maxCols;

        private bool loadedReport;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize the assets
        /// </summary>
        public ReportDefinition()
        {
            // Initialize the lists
            tableConfig = new List<ReportTableConfig>();
            chartConfig = new List<ReportChartConfig>();
            rptOptions = new List<UserOption>();
            rptRows = new List<ReportRow>();
            customVariables = new Dictionary<string, string>();

            // Initialize the variables
            dataDefault = new DataDefault();
            // These fields hold the literal text "null", not a null reference, until a load or a
            // setter replaces them.
            theme = "null";
            xmlFileUrl = "null";
            reportID = "null";
            reportTitle = "null";
            reportFriendlyName = "null";
            isReportAutoLoad = false;
            defaultTimeFrame = "null";

            currentRow = 0;
            maxRows = 0;
            currentCol = 0;
            maxCols = 0;

            loadedReport = false;
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one and the (xmlFileUrl, theme) one leave
        /// dataDefault as null until LoadReportHeader reads a UseDefault element.
        /// </summary>
        public ReportDefinition(string xmlFileUrl)
        {
            tableConfig = new List<ReportTableConfig>();
            chartConfig = new List<ReportChartConfig>();
            rptOptions = new List<UserOption>();
            rptRows = new List<ReportRow>();
            customVariables = new Dictionary<string, string>();
            this.xmlFileUrl = xmlFileUrl;
            theme = "null";
            reportID = "null";
            reportTitle = "null";
            reportFriendlyName = "null";
            isReportAutoLoad = false;
            defaultTimeFrame = "null";

            currentRow = 0;
            maxRows = 0;
            currentCol = 0;
            maxCols = 0;

            loadedReport = false;
        }

        /// <summary>
        /// Copies only header values: the lists start empty, theme stays "null", and
        /// CustomVariables is the same dictionary object as the source's, so adding to one adds to
        /// both. ReportTitle is read through its getter, so the copy stores the already translated
        /// title as its raw title.
        /// </summary>
        public ReportDefinition(ReportDefinition definition) : this(definition.XmlFileUrl)
        {
            this.ReportTitle = definition.ReportTitle;
            this.ReportID = definition.ReportID;
            this.ReportFriendlyName = definition.ReportFriendlyName;
            this.CustomVariables = definition.CustomVariables;
            this.DefaultTimeFrame = definition.DefaultTimeFrame;
            this.IsReportAutoLoad = definition.IsReportAutoLoad;
        }

        public ReportDefinition(string xmlFileUrl, string theme)
        {
            tableConfig = new List<ReportTableConfig>();
            chartConfig = new List<ReportChartConfig>();
            rptOptions = new List<UserOption>();
            rptRows = new List<ReportRow>();
            customVariables = new Dictionary<string, string>();
            this.xmlFileUrl = xmlFileUrl;
            this.theme = theme;
            reportID = "null";
            reportTitle = "null";
            reportFriendlyName = "null";
            isReportAutoLoad = false;
            defaultTimeFrame = "null";

            currentRow = 0;
            maxRows = 0;
            currentCol = 0;
            maxCols = 0;

            loadedReport = false;
        }
        #endregion

        #region Public Load Definition Methods
        /// <summary>
        /// Reads the Report element's attributes and the Header element's contents, then stops,
        /// leaving rows, options, tables and charts to LoadReport. Only nodes up to the end of
        /// Header are examined, so a Report element placed after Header would not be read.
        /// </summary>
        public void LoadReportHeader()
        {
            XmlTextReader xmlRead = new XmlTextReader(xmlFileUrl);
            xmlRead.XmlResolver = null;
            bool headerFinished = false;
            try
            {
                while (xmlRead.Read())
                {
                    XmlNodeType xNodeType = xmlRead.NodeType;
                    if (xNodeType == XmlNodeType.Element)
                    {
                        if (xmlRead.Name == "Report")
                        {
                            while (xmlRead.MoveToNextAttribute())
                            {
                                switch (xmlRead.Name)
                                {
                                    case "id":
                                        reportID = xmlRead.Value;
                                        break;
                                    case "title":
                                        // Only the title is trimmed; the other attributes are
                                        // stored exactly as written.
                                        reportTitle = xmlRead.Value.Trim();
                                        break;
                                    case "friendly":
                                        reportFriendlyName = xmlRead.Value;
                                        break;
                                    case "autoload":
                                        // Boolean.Parse accepts only "true" or "false", in any
                                        // case and with surrounding whitespace; any other value
                                        // throws FormatException, which leaves the method through
                                        // the rethrow.
                                        isReportAutoLoad = Boolean.Parse(xmlRead.Value);
                                        break;
                                    case "defaultTimeFrame":
                                        defaultTimeFrame = xmlRead.Value;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        else if (xmlRead.Name == "Header")
                        {
                            // Set before the inner walk, so the outer loop ends as soon as this
                            // Header has been processed.
                            headerFinished = true;
                            // Walks the nodes inside Header until the first end tag. That tag is
                            // the Header's own end only when its children are self-closing, such
                            // as <CustomVariables .../>; a child with its own end tag stops the
                            // walk there. A self-closing <Header/> has no end tag, so the walk
                            // runs on to the next end tag in the file.
                            while (xmlRead.NodeType != XmlNodeType.EndElement)
                            {
                                if (xmlRead.Name == "CustomVariables")
                                {
                                    while (xmlRead.MoveToNextAttribute())
                                    {
                                        // Each attribute becomes one variable, e.g. region="EU"
                                        // adds key region with value EU. Dictionary.Add throws
                                        // ArgumentException for a key already present, such as on
                                        // a second call of this method on the same instance.
                                        customVariables.Add(xmlRead.Name, xmlRead.Value);
                                    }
                                }
                                else if (xmlRead.Name == "UseDefault")
                                {
                                    // A later UseDefault element replaces the data set chosen by
                                    // an earlier one.
                                    dataDefault = ReportingEngine.Defaults.GetDefaultSet(xmlRead["id"]);
                                }
                                // Move to the next element
                                xmlRead.Read();
                            }
                        }
                    }
                    if (headerFinished)
                    {
                        break;
                    }
                }
            }
            catch
            {
                // Rethrows unchanged; the finally block closes the reader whether parsing
                // succeeded or failed.
                throw;
            }
            finally
            {
                xmlRead.Close();
                xmlRead = null;
            }
        }

        /// <summary>
        /// Loads information from the definition file 
        /// Called upon when the report is uniquely rendered.
        /// </summary>
        public void LoadReport()
        {
            // Each call appends to the existing lists and continues the row and column counters,
            // so calling it twice on one instance doubles the layout.
            XmlTextReader xmlRead = new XmlTextReader(xmlFileUrl);
            xmlRead.XmlResolver = null;
            try
            {
                while (xmlRead.Read())
                {
                    XmlNodeType xNodeType = xmlRead.NodeType;
                    // Only start tags are handled; end tags, text and other nodes are skipped.
                    if (xNodeType == XmlNodeType.Element)
                    {
                        // The checks below are separate ifs, so after a helper runs, later checks
                        // test whatever node the reader was left on. LoadUserOptionHeader uses
                        // only the indexer and leaves the reader on the element, while
                        // LoadUserOptions leaves it on the element's last attribute.
                        if (xmlRead.Name == "UserOptions")
                        {
                            xmlRead = LoadUserOptionHeader(xmlRead);
                        }
                        // Elements are matched by name only, so an Option element is read wherever
                        // it appears, not just inside UserOptions.
                        if (xmlRead.Name == "Option")
                        {
                            xmlRead = LoadUserOptions(xmlRead);
                        }
                        if (xmlRead.Name == "Row")
                        {
                            // A new row restarts column counting, so the first Column after it
                            // gets currentCol 1.
                            currentCol = 0;
                            rptRows.Add(new ReportRow());
                            currentRow += 1;
                            // currentRow only ever grows, so maxRows always equals the number of
                            // Row elements read.
                            maxRows = currentRow;
                        }
                        // A Column is appended to the most recent row. One that appears before any
                        // Row indexes rptRows at -1, and List throws ArgumentOutOfRangeException.
                        if (xmlRead.Name == "Column")
                        {
                            ReportColumn tempCol = new ReportColumn();
                            currentCol += 1;
                            if (xmlRead["colspan"] != null)
                            {
                                // Int32.Parse throws FormatException for a colspan that is not an
                                // integer.
                                tempCol.ColSpan = Int32.Parse(xmlRead["colspan"].ToString());
                            }
                            if (xmlRead["title"] != null)
                            {
                                // Titles not starting with ~ get the ~Reporting_ prefix:
                                // title="Summary" becomes "~Reporting_Summary", while "~Custom" is
                                // kept as it is. sectitle follows the same rule.
                                tempCol.ColTitle = (xmlRead["title"].StartsWith("~")) ? xmlRead["title"] : "~Reporting_" + xmlRead["title"];
                            }
                            if (xmlRead["sectitle"] != null)
                            {
                                tempCol.SecColTitle = (xmlRead["sectitle"].StartsWith("~")) ? xmlRead["sectitle"] : "~Reporting_" + xmlRead["sectitle"];
                            }
                            rptRows[currentRow - 1].Columns.Add(tempCol);
                            // Example: rows with 2 and 3 columns give maxCols 3.
                            if (currentCol > maxCols)
                            {
                                maxCols = currentCol;
                            }
                        }
                        // A Chart or Table is placed at the current cursor, so one that follows
                        // the second Column of the first Row gets RowLoc 1 and ColLoc 2.
                        if (xmlRead.Name == "Chart")
                        {
                            xmlRead = LoadChartInfo(xmlRead);
                        }
                        else if (xmlRead.Name == "Table")
                        {
                            xmlRead = LoadTableInfo(xmlRead);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                xmlRead.Close();
                xmlRead = null;
            }
        }

        /// <summary>
        /// Handles the loading of the User Option render template if specified
        /// <code>
        /// <!-- This option in the reporting template
        /// will pull the metrics for this case the
        /// "Queue Activity - Metrics A Queue" activity
        /// and create the DropDownLists for you!!  -->
        /// &lt;UserOptions dataItemGuid="6d3dcf00-db10-4bc9-aeb0-5dd41ff6caa1"
	    ///       autoOptions="true"
	    ///       exclude="Queue,TimeStamp" /&gt;
        /// </code>
        /// 
        /// </summary>
        /// <param name="xmlRead"></param>
        /// <returns></returns>
        private XmlTextReader LoadUserOptionHeader(XmlTextReader xmlRead)
        {
            // The default instance is replaced by the lookup result when dataItemGuid is given;
            // without that attribute hasDataItem stays false and nothing is generated.
            DataItem dataItem = new DataItem();
            Boolean hasDataItem = false;
            if (xmlRead["dataItemGuid"] != null)
            {
                dataItem = ReportingEngine.Data.GetDataItem(xmlRead["dataItemGuid"]);
                hasDataItem = true;
            }
            // Options are generated only when three things hold: the GUID was given, the lookup
            // returned a data item, and autoOptions matches "true". Otherwise no options are added
            // and the reader is returned as it came in.
            if (dataItem != null && xmlRead["autoOptions"] != null && xmlRead["autoOptions"].EqualsInvariant("true"))
            {
                // We have a data item
                if (hasDataItem)
                {
                    // Get the exclusion list
                    List<string> exclusionList = new List<string>((xmlRead["exclude"] ?? "").Split(','));
                    // Exclusions are split on commas without trimming, so exclude="Queue,
                    // TimeStamp" excludes "Queue" and " TimeStamp" with its leading space. A
                    // missing exclude gives a single empty entry, which matches only an empty
                    // column name.
                    DataItem newDataItem = new DataItem();

                    // Add all the columns and types
                    for (int i = 0; i < dataItem.Column.Count; i++)
                    {
                        // The data item's five lists are parallel by index, so each kept column
                        // copies its entry from all five to keep newDataItem aligned.
                        if (!exclusionList.Contains(dataItem.Column[i]))
                        {
                            newDataItem.Column.Add(dataItem.Column[i]);
                            newDataItem.ColType.Add(dataItem.ColType[i]);
                            newDataItem.FormatString.Add(dataItem.FormatString[i]);
                            newDataItem.Title.Add(dataItem.Title[i]);
                            newDataItem.Align.Add(dataItem.Align[i]);
                        }
                    }
                    // Create a list of columns allowed for charting
                    List<string> allowedChartingColumns = new List<string>();
                    for (int i = 0; i < newDataItem.ColType.Count; i++)
                    {
                        // Only INTEGER, DOUBLE and TIMESPAN columns can be charted; e.g. columns
                        // typed INTEGER, DOUBLE and STRING yield two charting columns.
                        if (newDataItem.ColType[i].EqualsInvariant("INTEGER") || newDataItem.ColType[i].EqualsInvariant("DOUBLE") || newDataItem.ColType[i].EqualsInvariant("TIMESPAN"))
                        {
                            allowedChartingColumns.Add(newDataItem.Column[i]);
                        }
                    }

                    // Create the generic MaxRows
                    UserOption tempOpt = new UserOption();
                    tempOpt.Name = "MaxRows";
                    tempOpt.Visible = true;
                    tempOpt.Values = new List<string>(new string[] { 
                                    "10",
                                    "100",
                                    "500",
                                    "1000",
                                    "10000"
                                });
                    rptOptions.Add(tempOpt);

                    // Create the generic sorting
                    tempOpt = new UserOption();
                    tempOpt.Name = "Sort";
                    tempOpt.Visible = true;
                    tempOpt.Values.Add("Default");
                    // Sort offers Default followed by every kept column, so excluded columns
                    // cannot be chosen for sorting.
                    tempOpt.Values.AddRange(newDataItem.Column);
                    rptOptions.Add(tempOpt);

                    // Create the generic sort order
                    tempOpt = new UserOption();
                    tempOpt.Name = "SortOrder";
                    tempOpt.Visible = true;
                    tempOpt.Values = new List<string>(new string[] {
                                    "Ascending",
                                    "Descending"
                                });
                    rptOptions.Add(tempOpt);

                    // Determine if we should allow charting
                    tempOpt = new UserOption();
                    tempOpt.Name = "Chart";
                    // Chart is added even when hidden, so the generated option names stay the same
                    // whether or not charting is possible.
                    if (allowedChartingColumns.Count > 0)
                    {
                        tempOpt.Visible = true;
                    }
                    else
                    {
                        tempOpt.Visible = false;
                    }
                    tempOpt.Values = new List<string>(new string[] {
                                    "None",
                                    "Area (3D)", 
                                    "Area (Flat)", 
                                    "Bar (3D)", 
                                    "Bar (Flat)", 
                                    "Line (3D)", 
                                    "Line (Flat)", 
                                    "Pie (3D)", 
                                    "Pie (Flat)"
                                });
                    rptOptions.Add(tempOpt);

                    // Create the Chart Value options
                    for (int i = 1; i <= 2; i++)
                    {
                        // Builds Value1 and Value2. Value i is visible only when there are at
                        // least i charting columns, and a hidden one offers only None. Example:
                        // with the single charting column Calls, Value1 is visible with None and
                        // Calls, and Value2 is hidden with None.
                        tempOpt = new UserOption();
                        tempOpt.Name = "Value" + i;
                        tempOpt.Values.Add("None");
                        if (allowedChartingColumns.Count > (i - 1))
                        {
                            tempOpt.Visible = true;
                            tempOpt.Values.AddRange(allowedChartingColumns);
                        }
                        else
                        {
                            tempOpt.Visible = false;
                        }
                        rptOptions.Add(tempOpt);
                    }
                }
            }
            // The indexer reads attributes without moving the reader, so the reader is returned
            // still on the UserOptions element.
            return xmlRead;
        }
        /// <summary>
        /// Handles the loading of the User Option render template
        /// </summary>
        /// <param name="xmlRead"></param>
        /// <returns></returns>
        private XmlTextReader LoadUserOptions(XmlTextReader xmlRead)
        {
            // Builds one option from an Option element's attributes, taking them in the order they
            // appear.
            UserOption tempOpt = new UserOption();
            // Leaves the reader on the element's last attribute, which LoadReport's later name
            // checks then see.
            while (xmlRead.MoveToNextAttribute())
            {
                // Get the value
                String value = xmlRead.Value;

                switch (xmlRead.Name)
                {
                    case "name":
                        // Determine if the value already exists
                        Boolean exists = false;
                        // Name is assigned only when no option with that name exists yet, e.g. not
                        // for MaxRows after autoOptions has generated one; the option is still
                        // appended below either way.
                        foreach (UserOption opt in rptOptions)
                        {
                            if (opt.Name == value)
                            {
                                exists = true;
                            }
                        }
                        // If it doesn't, add it
                        if (!exists)
                        {
                            tempOpt.Name = value;
                        }
                        break;
                    case "visible":
                        // Set the visibility
                        if (value.EqualsInvariant("TRUE"))
                        {
                            tempOpt.Visible = true;
                        }
                        else
                        {
                            tempOpt.Visible = false;
                        }
                        break;
                    case "values":
                        // Split the values up by comma
                        string[] values = value.Split(',');
                        // Values are split without trimming: values="A,B,C" adds A, B and C, while
                        // "A, B" adds "A" and " B".
                        for (int i = 0; i < values.Length; i++)
                        {
                            tempOpt.Values.Add(values[i]);
                        }
                        break;
                    default:
                        break;
                }
            }
            // Added even without a visible or values attribute; those properties then keep
            // whatever UserOption starts with.
            rptOptions.Add(tempOpt);
            return xmlRead;
        }

        /// <summary>
        /// Handles the loading of the Table data and the placement of it.
        /// </summary>
        /// <param name="xmlRead"></param>
        /// <returns></returns>
        private XmlTextReader LoadTableInfo(XmlTextReader xmlRead)
        {
            // Each table starts from the result of the global table settings' Clone and is then
            // filled in from the element.
            ReportTableConfig temp = ReportingEngine.Defaults.GlobalSettings.Table.Clone();
            DataItem dataItem = new DataItem();

            Boolean hasDataItem = false;
            if (xmlRead["dataItemGuid"] != null)
            {
                dataItem = ReportingEngine.Data.GetDataItem(xmlRead["dataItemGuid"]);
                if (dataItem != null)
                {
                    // After the indexer, the reader is still on the element node, so the GUID is
                    // read through the indexer rather than from Value.
                    temp.Data.GUIDValue = xmlRead["dataItemGuid"];
                    temp.Data.QueryName = dataItem.QueryName;
                    hasDataItem = true;
                }
            }
            // A table whose dataItemGuid is missing or not found is not added, and the reader is
            // returned where it was.
            if (hasDataItem)
            {
                // LoadTable reads the rest of the table's settings. The position is set afterwards
                // from this definition's cursor, i.e. the last Row and Column seen.
                temp.LoadTable(xmlRead, dataItem);
                temp.RowLoc = currentRow;
                temp.ColLoc = currentCol;
                tableConfig.Add(temp);
            }
            // Returns the reader in whatever state LoadTable left it in, and LoadReport keeps
            // using that reader.
            return xmlRead;
        }
        /// <summary>
        /// Handles the loading of the chart configurations
        /// </summary>
        /// <param name="xmlRead"></param>
        /// <returns></returns>
        private XmlTextReader LoadChartInfo(XmlTextReader xmlRead)
        {
            // Follows the same flow as LoadTableInfo, starting from the global chart settings
            // instead.
            ReportChartConfig temp = ReportingEngine.Defaults.GlobalSettings.Chart.Clone();
            DataItem dataItem = new DataItem();
            Boolean hasDataItem = false;
            if (xmlRead["dataItemGuid"] != null)
            {
                dataItem = ReportingEngine.Data.GetDataItem(xmlRead["dataItemGuid"]);
                if (dataItem != null)
                {
                    // Same as for tables: the GUID is read through the indexer, and it is also
                    // stored separately in DataItemGuid below.
                    temp.YDataItem.GUIDValue = xmlRead["dataItemGuid"];
                    temp.YDataItem.QueryName = dataItem.QueryName;
                    temp.DataItemGuid = xmlRead["dataItemGuid"];
                    hasDataItem = true;
                }
            }
            // Charts without a resolvable dataItemGuid are left out, just as tables are.
            if (hasDataItem)
            {
                // The position is taken from the cursor after LoadChart runs, so it reflects the
                // last Row and Column seen before this Chart.
                temp.LoadChart(xmlRead, dataItem);
                temp.RowLoc = currentRow;
                temp.ColLoc = currentCol;
                chartConfig.Add(temp);
            }
            return xmlRead;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The lists and dictionary are new containers, but the table, chart, option and row
        /// objects inside them are shared with the original. dataDefault is shared with the
        /// original as well.
        /// </summary>
        public ReportDefinition Clone()
        {
            // Built with the parameterless constructor, then every field is overwritten in the
            // initializer, so none of its "null" defaults remain. Private fields can be set here
            // because the initializer runs inside this class.
            return new ReportDefinition
            {
                tableConfig = new List<ReportTableConfig>(tableConfig),
                chartConfig = new List<ReportChartConfig>(chartConfig),
                rptOptions = new List<UserOption>(rptOptions),
                rptRows = new List<ReportRow>(rptRows),
                customVariables = new Dictionary<string, string>(customVariables),
                dataDefault = dataDefault,
                theme = theme,
                xmlFileUrl = xmlFileUrl,
                reportID = reportID,
                reportTitle = reportTitle,
                reportFriendlyName = reportFriendlyName,
                isReportAutoLoad = isReportAutoLoad,
                defaultTimeFrame = defaultTimeFrame,
                currentRow = currentRow,
                maxRows = maxRows,
                currentCol = currentCol,
                maxCols = maxCols,
                loadedReport = loadedReport
            };
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the XML Definition of the table(s)
        /// </summary>
        public List<ReportTableConfig> TableConfig
        {
            // Returns the live list rather than a copy, so changes made by callers change this
            // definition.
            get
            {
                return tableConfig;
            }
            set
            {
                tableConfig = value;
            }
        }
        /// <summary>
        /// Returns the XML definition of the chart(s)
        /// </summary>
        public List<ReportChartConfig> ChartConfig
        {
            get
            {
                return chartConfig;
            }
            set
            {
                chartConfig = value;
            }
        }
        /// <summary>
        /// Returns the XML definition of the UserOptions
        /// </summary>
        public List<UserOption> RptOptions
        {
            get
            {
                return rptOptions;
            }
            set
            {
                rptOptions = value;
            }
        }

        /// <summary>
        /// Returns the XML definition of the rows and column
        /// </summary>
        public List<ReportRow> RptRows
        {
            get
            {
                return rptRows;
            }
            set
            {
                rptRows = value;
            }
        }
        /// <summary>
        /// Returns a list of key/value pairs that have definitions to be set in the report
        /// </summary>
        public Dictionary<string, string> CustomVariables
        {
            get
            {
                return customVariables;
            }
            set
            {
                customVariables = value;
            }
        }
        /// <summary>
        /// Returns the theme for the report.
        /// </summary>
        public string ThemeName
        {
            get
            {
                return theme;
            }
            set
            {
                theme = value;
            }
        }
        /// <summary>
        /// Returns the default time frame for the report
        /// </summary>
        public string DefaultTimeFrame
        {
            get
            {
                return defaultTimeFrame;
            }
            set
            {
                defaultTimeFrame = value;
            }
        }
        /// <summary>
        /// Returns/Sets the location of the xmlFile that the report ís to be created from.
        /// </summary>
        public string XmlFileUrl
        {
            get
            {
                return xmlFileUrl;
            }
            set
            {
                xmlFileUrl = value;
            }
        }
        /// <summary>
        /// Returns/Sets the reportID of the report
        /// </summary>
        public string ReportID
        {
            get
            {
                return reportID;
            }
            set
            {
                reportID = value;
            }
        }
        /// <summary>
        /// Returns/Sets the reportTitle of the report
        /// </summary>
        public string ReportTitle
        {
            get
            {
                // Reads go through ReportingEngine.Translate, while the field keeps the raw value
                // given to the setter or taken from the title attribute.
                return ReportingEngine.Translate(reportTitle);
            }
            set
            {
                reportTitle = value;
            }
        }
        /// <summary>
        /// Returns/Sets the reportFriendlyName of the report
        /// </summary>
        public string ReportFriendlyName
        {
            get
            {
                return reportFriendlyName;
            }
            set
            {
                reportFriendlyName = value;
            }
        }
        /// <summary>
        /// Returns true or false if the report should automatically  load.
        /// </summary>
        public bool IsReportAutoLoad
        {
            get
            {
                return isReportAutoLoad;
            }
            set
            {
                isReportAutoLoad = value;
            }
        }
        /// <summary>
        /// Returns the maximum number of rows in the report.
        /// </summary>
        public int MaxRows
        {
            // Count of Row elements read by LoadReport; 0 before it runs.
            get
            {
                return maxRows;
            }
        }
        /// <summary>
        /// Returns the maximum number of columns in the report.
        /// </summary>
        public int MaxCols
        {
            // Largest number of Column elements in a single row; a colspan does not add to it.
            get
            {
                return maxCols;
            }
        }
        /// <summary>
        /// Returns tru or false if the report has been loaded.
        /// </summary>
        public bool LoadedReport
        {
            // Starts false, and with no setter it can change only inside this class.
            get
            {
                return loadedReport;
            }
        }
        #endregion

    }
}
