using System.Collections.Generic;
using System.Drawing;

namespace EvbeDex.ReportEngine.Charts
{
    /// <summary>
    /// One series of a chart: its name, its colour and its points in order.
    /// </summary>
    public class ChartSeries
    {
        private List<ChartData> chartNData;

        public ChartSeries()
        {
            ChartSeriesName = "";
            SeriesFillColor = Color.Empty;
            chartNData = new List<ChartData>();
        }

        public string ChartSeriesName { get; set; }
        public Color SeriesFillColor { get; set; }

        public List<ChartData> ChartNData
        {
            get { return chartNData; }
            set { chartNData = value; }
        }

        public void AddDataPoint(double dataValue, string dataName, Color dataPointColor)
        {
            chartNData.Add(new ChartData(dataValue, dataName, dataPointColor));
        }

        /// <summary>
        /// Adds dataValue into the point at index and renames that point, as when the remaining
        /// rows of a pie are gathered into one "other items" slice.
        /// </summary>
        public void AddToDataPoint(int index, double dataValue, string dataName)
        {
            chartNData[index].DataValue += dataValue;
            chartNData[index].DataName = dataName;
        }
    }
}
