using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using EvbeDex.ReportEngine.DataHandling;
using EvbeDex.ReportEngine.Definition;
using EvbeDex.ReportEngine.Rendering;
using Xunit;

namespace EvbeDex.ReportEngine.Tests
{
    /// <summary>
    /// The rules the rendering rests on: cell formats, exports, filters, the data table a query
    /// fills, the user's report options and the chart types.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void TableCells_FollowTheirColumnFormats()
        {
            Report rpt = Engine.GetReport(Engine.CellsId, dt =>
            {
                dt.Rows.Add("Ann Lee", 0, new TimeSpan(1, 2, 3), 1234.5, new DateTime(2009, 5, 10));
                dt.Rows.Add("<b>x</b>", 4, new TimeSpan(26, 0, 5), 0.25, new DateTime(2009, 12, 31));
            });
            rpt.Target = RenderingTargets.Html;
            string html = rpt.Generate();

            // A zero shows as a dash, a time span in hours past a day, money in the currency
            // locale, a date as its quarter.
            Assert.Contains(">-</td>", html);
            Assert.Contains(">4</td>", html);
            Assert.Contains(">1:02:03</td>", html);
            Assert.Contains(">26:00:05</td>", html);
            Assert.Contains(">$1,234.50</td>", html);
            Assert.Contains(">Q2 2009</td>", html);
            Assert.Contains(">Q4 2009</td>", html);
            // Text is encoded, and a link column takes the escaped value into its url.
            Assert.Contains("<a href=\"View.aspx?name=Ann%20Lee\"> Ann Lee</a>", html);
            Assert.Contains("&lt;b&gt;x&lt;/b&gt;", html);
            Assert.DoesNotContain("<b>x</b>", html);
        }

        [Fact]
        public void LinkedCell_WithBracesInItsText_ShowsTheTextAsItIs()
        {
            Report rpt = Engine.GetReport(Engine.CellsId, dt =>
            {
                dt.Rows.Add("Team {1}", 1, TimeSpan.Zero, 1.0, new DateTime(2009, 5, 10));
                dt.Rows.Add("Set {0}", 2, TimeSpan.Zero, 1.0, new DateTime(2009, 5, 10));
            });
            rpt.Target = RenderingTargets.Html;
            string html = rpt.Generate();

            Assert.Contains("<a href=\"View.aspx?name=Team%20%7B1%7D\"> Team {1}</a>", html);
            Assert.Contains("<a href=\"View.aspx?name=Set%20%7B0%7D\"> Set {0}</a>", html);
        }

        [Fact]
        public void Exports_FormatEachTableColumnWithItsOwnFormat()
        {
            Action<DataTable> rows = Engine.Agents(new object[] { "Ann", 0, 5, 90, 1234 }, new object[] { "Bob", 0, 12, 0, 7 });

            Report csv = Engine.GetReport(Engine.ExportId, rows);
            csv.Target = RenderingTargets.CSV;
            string[] csvLines = csv.Generate().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // The second table's columns come after the first's in the data table.
            Assert.Equal(new[] { "Agent,Tickets,Handle time,", "Ann,5,1:30,", "Bob,12,0:00,", "Agent,Chats,", "Ann,1234,", "Bob,7," }, csvLines.Take(6));

            Report tab = Engine.GetReport(Engine.ExportId, rows);
            tab.Target = RenderingTargets.TAB;
            string[] tabLines = tab.Generate().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.Equal("Ann\t1,234\t", tabLines[4]);
        }

        [Fact]
        public void Filters_AreReadForEachReportListedInTheConfig()
        {
            Engine.Load();
            DataFilter custom = ReportingEngine.Filter.GetDataFilter("Custom");
            Assert.Empty(custom.Name);

            // An empty FilterOptions element does not swallow the next one.
            DataFilter agents = ReportingEngine.Filter.GetDataFilter(Engine.AgentsId);
            Assert.NotNull(agents);
            Assert.Equal(new[] { "Departments", "Agent Groups" }, agents.Name);
            Assert.Equal(new[] { true, false }, agents.Visible);
        }

        [Fact]
        public void DataTable_HasTypedColumnsAndOneRowForEachBucketOfADateGrouping()
        {
            Report rpt = Engine.GetReport(Engine.AgentsId, dt => { });
            ReportUpdater.UpdateReportConfig(rpt, "10", "Default", "DESC", "Bar (Flat)", "Tickets", "None", "daily");

            DataTable daily = ReportingEngine.BuildDataTable(rpt.UsedDefinition, new DateTime(2024, 3, 1, 10, 0, 0), new DateTime(2024, 3, 3, 9, 0, 0));
            Assert.Equal(new[] { "Daily", "Hidden", "Tickets", "HandleTime" }, daily.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { typeof(DateTime), typeof(double), typeof(double), typeof(TimeSpan) }, daily.Columns.Cast<DataColumn>().Select(c => c.DataType));
            Assert.Equal(new[] { new DateTime(2024, 3, 1), new DateTime(2024, 3, 2), new DateTime(2024, 3, 3) }, daily.Rows.Cast<DataRow>().Select(r => (DateTime)r["Daily"]));
            Assert.Empty(ReportingEngine.BuildDataTable(rpt.UsedDefinition, DateTime.MinValue, DateTime.MinValue).Rows);

            // Weeks start on Sunday, as the statistics queries key them.
            ReportUpdater.UpdateReportConfig(rpt, "10", "Default", "DESC", "Bar (Flat)", "Tickets", "None", "weekly");
            DataTable weekly = ReportingEngine.BuildDataTable(rpt.UsedDefinition, new DateTime(2024, 3, 6), new DateTime(2024, 3, 12));
            Assert.Equal(new[] { new DateTime(2024, 3, 3), new DateTime(2024, 3, 10) }, weekly.Rows.Cast<DataRow>().Select(r => (DateTime)r["Weekly"]));
        }

        [Fact]
        public void ReportOptions_SetRowsSortChartTypeAndValues()
        {
            Report rpt = Engine.GetReport(Engine.AgentsId, Engine.Agents(new object[] { "Ann", 0, 5, 0, 3 }, new object[] { "Bob", 0, 12, 0, 1 }, new object[] { "Cy", 0, 7, 0, 2 }));
            ReportUpdater.UpdateReportConfig(rpt, "3", "Chats", "Ascending", "Line (Flat)", "Chats", "Chats", "");

            ReportTableConfig table = rpt.UsedDefinition.TableConfig[0];
            ReportChartConfig chart = rpt.UsedDefinition.ChartConfig[0];
            Assert.Equal("3", table.DefaultRows);
            Assert.Equal("ASC", table.SortOrder);
            Assert.Equal("Line2D", chart.ChartType);
            // The same column asked for twice is charted once.
            Assert.Equal(new[] { "Chats" }, chart.YDataItem.Column);
            Assert.Equal("Chats", chart.YDataItem.Title[0]);

            rpt.Target = RenderingTargets.Html;
            string html = rpt.Generate();
            Assert.True(html.IndexOf(">Bob<") < html.IndexOf(">Cy<") && html.IndexOf(">Cy<") < html.IndexOf(">Ann<"));
            Assert.Single(Engine.ChartFiles(html));

            // No first value turns the chart off.
            Report off = Engine.GetReport(Engine.AgentsId, Engine.Agents(new object[] { "Ann", 0, 5, 0, 3 }));
            ReportUpdater.UpdateReportConfig(off, "3", "Chats", "Ascending", "Line (Flat)", "None", "None", "");
            off.Target = RenderingTargets.Html;
            Assert.Empty(Engine.ChartFiles(off.Generate()));
        }

        [Fact]
        public void ClonedTable_RendersLikeTheOriginal()
        {
            Report rpt = Engine.GetReport(Engine.AgentsId, Engine.Agents(new object[] { "Ann", 1000, 5, 30, 1 }));
            ReportTableConfig table = rpt.UsedDefinition.TableConfig[0];
            // Placed as the definition places the clone it loads a table into.
            ReportTableConfig clone = table.Clone();
            clone.RowLoc = table.RowLoc;
            clone.ColLoc = table.ColLoc;
            rpt.UsedDefinition.TableConfig[0] = clone;
            rpt.Target = RenderingTargets.Html;
            string html = rpt.Generate();

            Assert.Contains(">Ann<", html);
            Assert.DoesNotContain(">1000<", html);
        }

        [Fact]
        public void FooterRowWithoutColumnsToTotal_TotalsNoColumn()
        {
            const string id = "a5000000000000000000000000000005";
            File.WriteAllText(Path.Combine(Engine.Folder, "footer.xml"), @"<Report id=""" + id + @""" title=""Footer"" friendly=""Footer"">
  <Row><Column>
    <Table dataItemGuid=""d1000000000000000000000000000001""><Values columns=""User,Tickets"" /><FooterRow name=""Totals"" title=""Total"" /></Table>
  </Column></Row>
</Report>");
            File.WriteAllText(Path.Combine(Engine.Folder, "footer.txt"), "footer.xml");
            ReportingEngine.AddReportFromConfig(Path.Combine(Engine.Folder, "footer.txt"));

            Report rpt = Engine.GetReport(id, Engine.Agents(new object[] { "Ann", 0, 5, 30, 1 }));
            rpt.Target = RenderingTargets.Html;
            string html = rpt.Generate();

            Assert.Contains("<td class=\"FooterTotal rc\"></td>", html);
        }

        [Fact]
        public void ChartTypes_AreaStackedLineAndPie_EachDrawTheirImage()
        {
            object[][] rows = Enumerable.Range(1, 8).Select(i => new object[] { "Agent " + i, 0, i, 0, 9 - i }).ToArray();
            foreach (string type in new[] { "Area3Dstacked", "Line2D", "Pie2D" })
            {
                Report rpt = Engine.GetReport(Engine.ChartsId, Engine.Agents(rows));
                rpt.UsedDefinition.ChartConfig[0].ChartType = type;
                rpt.Target = RenderingTargets.Html;
                string file = Engine.ChartFiles(rpt.Generate()).Single();
                using (Bitmap image = new Bitmap(file))
                    Assert.Equal(new Size(300, 150), image.Size);
            }
        }
    }
}
