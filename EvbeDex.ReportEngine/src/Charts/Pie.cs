using Nevron.Chart;
using Nevron.Chart.WebForm;
using Nevron.GraphicsCore;

namespace EvbeDex.ReportEngine.Charts
{
    /// <summary>
    /// A pie chart of one series, one slice per data point in the point's own colour.
    /// </summary>
    public class Pie : Chart
    {
        private NSeries nchartSeries;
        private bool isLegendValues;
        private bool chartSetup;

        /// <param name="isLegendValues">Whether each legend entry shows the slice's value after its label.</param>
        public Pie(bool isChart3D, string chartTitle, ChartSeries chartSeries, bool isLegendValues)
            : base(isChart3D, chartTitle, chartSeries)
        {
            this.isLegendValues = isLegendValues;
            chartSetup = false;
        }

        public override NChartControl RenderChart(NChartControl ncc)
        {
            ncc = GenerateChartBasics(ncc);

            if (!chartSetup)
            {
                SetupChart(ncc);
                chartSetup = true;
            }

            AddDataPoints(nchartSeries, ChartNSeries[0]);
            return ncc;
        }

        private void SetupChart(NChartControl ncc)
        {
            ChartN = ncc.Charts[0];
            ChartN.Location = new NPointL(new NLength(LocX, NRelativeUnit.ParentPercentage), new NLength(LocY, NRelativeUnit.ParentPercentage));
            ChartN.Size = new NSizeL(new NLength(Width, NRelativeUnit.ParentPercentage), new NLength(Height, NRelativeUnit.ParentPercentage));

            nchartSeries = ChartN.Series.Add(SeriesType.Pie);
            nchartSeries.Name = ChartNSeries[0].ChartSeriesName;
            nchartSeries.DataLabelStyle.Format = ChartLabelFormat;
            nchartSeries.Legend.Format = isLegendValues ? LegendTextFormat + " <value>" : LegendTextFormat;

            ChartN.DisplayOnLegend = ncc.Legends[0];
        }

        private void AddDataPoints(NSeries nSeries, ChartSeries chartSeries)
        {
            // A legend series lists the series name once; otherwise every slice gets an entry.
            nSeries.Legend.Mode = IsLegendSeries ? SeriesLegendMode.Series : SeriesLegendMode.DataPoints;
            nSeries.FillStyle = new NColorFillStyle(chartSeries.SeriesFillColor);

            foreach (ChartData point in chartSeries.ChartNData)
            {
                if (HighestValue < point.DataValue)
                {
                    HighestValue = point.DataValue;
                }
                nSeries.AddDataPoint(new NDataPoint(point.DataValue, point.DataName, new NColorFillStyle(point.DataPointColor)));
            }
        }
    }
}
