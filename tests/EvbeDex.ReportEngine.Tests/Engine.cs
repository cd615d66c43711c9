using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using EvbeDex.ReportEngine;
using Xunit;

// The report engine is static (definitions, data items, query event), so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvbeDex.ReportEngine.Tests
{
    /// <summary>
    /// Loads the report engine as the site's Global does, from definition files written to a
    /// temporary folder, and answers its query event the way the help desk's report queries do:
    /// a table from BuildDataTable filled with the rows the running test gives.
    /// </summary>
    public static class Engine
    {
        public const string AgentsId = "a1000000-0000-0000-0000-000000000001";
        public const string CellsId = "a2000000000000000000000000000002";
        public const string ExportId = "a3000000000000000000000000000003";
        public const string ChartsId = "a4000000000000000000000000000004";

        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "reportengine-tests-" + Guid.NewGuid().ToString("n"));

        public static Action<DataTable> FillRows;

        static Engine()
        {
            Directory.CreateDirectory(Folder);
            Write("Config/Colors.xml", "<Colors><ReportColor value=\"#3366CC\" /><ReportColor value=\"#DC3912\" /></Colors>");
            Write("Config/DataItems.xml", @"<DataItems>
  <DataItem guid=""d1000000000000000000000000000001"" friendlyName=""AgentStats"">
    <Value column=""User"" title=""Agent"" />
    <Value column=""Hidden"" colType=""INTEGER"" visible=""false"" title=""Hidden"" />
    <Value column=""Tickets"" colType=""INTEGER"" align=""right"" formatString=""{0:0}"" title=""Tickets"" />
    <Value column=""HandleTime"" colType=""TIMESPAN"" align=""right"" formatString=""{0:timespan}"" title=""Handle time"" />
    <Value column=""Chats"" colType=""INTEGER"" align=""right"" formatString=""{0:#,0}"" title=""Chats"" />
  </DataItem>
  <DataItem guid=""d2000000000000000000000000000002"">
    <Value column=""Name"" title=""Name"" />
    <Value column=""Count"" colType=""INTEGER"" title=""Count"" />
    <Value column=""Time"" colType=""TIMESPAN"" formatString=""{0:timespanwithseconds}"" title=""Time"" />
    <Value column=""Amount"" colType=""DOUBLE"" formatString=""{0:currency}"" title=""Amount"" />
    <Value column=""Opened"" colType=""DATETIME"" formatString=""{0:stquarter}"" title=""Opened"" />
  </DataItem>
</DataItems>");
            Write("Config/DataDefaults.xml", @"<Defaults>
  <Global>
    <Table><CssClass value=""ReportTable"" /><Sort value=""Default"" order=""DESC"" /><DefaultRows value=""10"" /><AutoRank implement=""false"" align=""left"" title="""" /></Table>
    <Chart><CssClass value=""ReportChart"" /><Sort value=""Default"" order=""DESC"" /><MaxValues value=""10"" /></Chart>
    <CustomFooters nameColSpan=""1"" />
  </Global>
</Defaults>");
            Write("agents.xml", @"<Report id=""" + AgentsId + @""" title=""Agent activity"" friendly=""AgentActivity"" defaultTimeFrame=""Last7Days"">
  <Header><CustomVariables reportLevel=""System"" /></Header>
  <Option name=""Value1"" visible=""true"" values=""Tickets,Chats"" />
  <Option name=""Value2"" visible=""true"" values=""None,Tickets,Chats"" />
  <Row><Column>
    <Table dataItemGuid=""d1000000000000000000000000000001"">
      <Values columns=""User,Hidden,Tickets,HandleTime"" />
      <Sort value=""Tickets"" order=""DESC"" />
      <DefaultRows value=""2"" />
      <FooterRow name=""Totals"" columnsToTotal=""Tickets,HandleTime"" title=""Total"" />
      <FooterRow name=""OtherItems"" columnsToTotal=""Tickets"" title=""Others"" />
    </Table>
  </Column></Row>
  <Row><Column>
    <Chart dataItemGuid=""d1000000000000000000000000000001"">
      <ChartType value=""Bar2D"" />
      <Size width=""400"" height=""200"" />
      <XValue labelCol=""User"" />
      <YValue columns=""Tickets"" />
    </Chart>
  </Column></Row>
</Report>");
            Write("cells.xml", @"<Report id=""" + CellsId + @""" title=""Cells"" friendly=""Cells"">
  <Row><Column>
    <Table dataItemGuid=""d2000000000000000000000000000002"">
      <Values columns=""*"" />
      <LinkColumn column=""Name"" url=""View.aspx?name={0}"" />
    </Table>
  </Column></Row>
</Report>");
            Write("export.xml", @"<Report id=""" + ExportId + @""" title=""Export"" friendly=""Export"">
  <Row><Column>
    <Table dataItemGuid=""d1000000000000000000000000000001""><Values columns=""User,Tickets,HandleTime"" /></Table>
  </Column></Row>
  <Row><Column>
    <Table dataItemGuid=""d1000000000000000000000000000001""><Values columns=""User,Chats"" /></Table>
  </Column></Row>
</Report>");
            Write("charts.xml", @"<Report id=""" + ChartsId + @""" title=""Charts"" friendly=""Charts"">
  <Row><Column>
    <Chart dataItemGuid=""d1000000000000000000000000000001"">
      <ChartType value=""Bar2D"" />
      <Size width=""300"" height=""150"" />
      <XValue labelCol=""User"" />
      <YValue columns=""Tickets"" />
      <YValue columns=""Chats"" />
    </Chart>
  </Column></Row>
</Report>");
            Write("filters.xml", @"<Filters>
  <FilterOptions reportGUID=""Custom"" />
  <FilterOptions reportGUID=""" + AgentsId + @""">
    <Filter name=""Departments"" visible=""true"" />
    <Filter name=""Agent_Groups"" visible=""false"" />
  </FilterOptions>
</Filters>");
            Write("XmlFilesToLoad.txt", "agents.xml\r\ncells.xml\r\nexport.xml\r\ncharts.xml\r\nfilters.xml\r\n");

            ReportingEngine.TemporaryDirectory = Folder;
            ReportingEngine.ConfigDirectory = Folder + Path.DirectorySeparatorChar;
            ReportingEngine.LocaleForCurrency = CultureInfo.GetCultureInfo("en-US");
            ReportingEngine.AddColorWheel(Path.Combine(Folder, "Config/Colors.xml"));
            ReportingEngine.AddDataItems(Path.Combine(Folder, "Config/DataItems.xml"));
            ReportingEngine.AddGlobalDefaults(Path.Combine(Folder, "Config/DataDefaults.xml"));
            ReportingEngine.AddReportFromConfig(Path.Combine(Folder, "XmlFilesToLoad.txt"));
            ReportingEngine.OnQueryData += (sender, args) =>
            {
                DataTable dt = ReportingEngine.BuildDataTable(args.DataReport.UsedDefinition, args.DataReport.StartDate, args.DataReport.EndDate);
                FillRows(dt);
                args.DataReport.DT = dt;
            };
        }

        /// <summary>Makes sure the engine has been loaded.</summary>
        public static void Load()
        {
        }

        private static void Write(string name, string text)
        {
            string path = Path.Combine(Folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>The report as a screen of the site asks for it, its query answered with the given rows.</summary>
        public static Report GetReport(string id, Action<DataTable> fillRows)
        {
            FillRows = fillRows;
            return ReportingEngine.GetReport(id, "Horizon", "", "", new DateTime(2024, 3, 1), new DateTime(2024, 3, 7));
        }

        /// <summary>Fills an agent table: User, Hidden, Tickets, HandleTime in minutes, Chats.</summary>
        public static Action<DataTable> Agents(params object[][] rows)
        {
            return dt =>
            {
                foreach (object[] r in rows)
                {
                    DataRow row = dt.NewRow();
                    string[] columns = { "User", "Hidden", "Tickets", "HandleTime", "Chats" };
                    for (int i = 0; i < columns.Length; i++)
                    {
                        if (dt.Columns.Contains(columns[i]))
                            row[columns[i]] = i == 3 ? (object)TimeSpan.FromMinutes(Convert.ToDouble(r[i])) : r[i];
                    }
                    dt.Rows.Add(row);
                }
            };
        }

        /// <summary>The chart image files an img tag of the rendered HTML points to.</summary>
        public static List<string> ChartFiles(string html)
        {
            List<string> files = new List<string>();
            const string marker = "TempResourceHandler.ashx?file=";
            for (int at = html.IndexOf(marker); at >= 0; at = html.IndexOf(marker, at + 1))
            {
                int start = at + marker.Length;
                files.Add(Path.Combine(Folder, html.Substring(start, html.IndexOf('"', start) - start)));
            }
            return files;
        }
    }
}
