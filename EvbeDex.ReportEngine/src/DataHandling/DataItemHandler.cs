using System.Collections.Generic;
using System.Xml;

namespace EvbeDex.ReportEngine.DataHandling
{
    /// <summary>
    /// Holds the data items that report tables, charts and user options are built from, read from
    /// an XML file of this form:
    /// <code>
    /// &lt;DataItems&gt;
    ///   &lt;DataItem guid="..." friendlyName="..." queryName="..."&gt;
    ///     &lt;Value column="Tickets" colType="INTEGER" align="right" formatString="{0:0}"
    ///            dashOnNull="true" visible="true" title="~ReportColTitle_Tickets" imageUrl="" /&gt;
    ///   &lt;/DataItem&gt;
    /// &lt;/DataItems&gt;
    /// </code>
    /// A Value attribute that is left out takes the same default as in a report table: align
    /// "left", colType "STRING", formatString "{0}", dashOnNull and visible true, title
    /// "~ReportColTitle_" plus the column, imageUrl "".
    /// </summary>
    public class DataItemHandler
    {
        private List<DataItem> dataItems;
        private string xmlFileUrl;

        public DataItemHandler()
        {
            dataItems = new List<DataItem>();
            xmlFileUrl = "";
        }

        public DataItemHandler(string xmlFileUrl)
        {
            dataItems = new List<DataItem>();
            this.xmlFileUrl = xmlFileUrl;
        }

        /// <summary>
        /// Loads the data items of the XML file.
        /// </summary>
        public void LoadDataItems()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            XmlDocument doc = new XmlDocument();
            using (XmlReader reader = XmlReader.Create(xmlFileUrl, settings))
            {
                doc.Load(reader);
            }

            foreach (XmlElement item in doc.GetElementsByTagName("DataItem"))
            {
                DataItem dataItem = new DataItem();
                dataItem.GUIDValue = item.GetAttribute("guid");
                dataItem.FriendlyName = item.GetAttribute("friendlyName");
                dataItem.QueryName = item.GetAttribute("queryName");
                foreach (XmlElement value in item.GetElementsByTagName("Value"))
                {
                    string column = value.GetAttribute("column");
                    dataItem.Column.Add(column);
                    dataItem.Align.Add(Attribute(value, "align", "left"));
                    dataItem.ColType.Add(Attribute(value, "colType", "STRING"));
                    dataItem.FormatString.Add(Attribute(value, "formatString", "{0}"));
                    dataItem.DashOnNull.Add(bool.Parse(Attribute(value, "dashOnNull", "true")));
                    dataItem.Visible.Add(bool.Parse(Attribute(value, "visible", "true")));
                    dataItem.Title.Add(Attribute(value, "title", "~ReportColTitle_" + column));
                    dataItem.ImageUrl.Add(Attribute(value, "imageUrl", ""));
                }
                dataItems.Add(dataItem);
            }
        }

        private static string Attribute(XmlElement element, string name, string defaultValue)
        {
            return element.HasAttribute(name) ? element.GetAttribute(name) : defaultValue;
        }

        /// <summary>
        /// A copy of the data item with the given guid (compared without regard to case), or null
        /// when there is none. Report configs take over and change the lists of the item they are
        /// given, so each caller gets lists of its own.
        /// </summary>
        public DataItem GetDataItem(string guid)
        {
            foreach (DataItem item in dataItems)
            {
                if (item.GUIDValue.EqualsInvariant(guid))
                {
                    DataItem copy = new DataItem();
                    copy.GUIDValue = item.GUIDValue;
                    copy.FriendlyName = item.FriendlyName;
                    copy.QueryName = item.QueryName;
                    copy.Column = new List<string>(item.Column);
                    copy.ColType = new List<string>(item.ColType);
                    copy.FormatString = new List<string>(item.FormatString);
                    copy.Align = new List<string>(item.Align);
                    copy.DashOnNull = new List<bool>(item.DashOnNull);
                    copy.Visible = new List<bool>(item.Visible);
                    copy.ImageUrl = new List<string>(item.ImageUrl);
                    copy.Title = new List<string>(item.Title);
                    return copy;
                }
            }
            return null;
        }
    }
}
