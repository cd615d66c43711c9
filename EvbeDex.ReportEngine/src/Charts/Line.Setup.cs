using Nevron.Chart;
using Nevron.Chart.WebForm;
using Nevron.GraphicsCore;

namespace EvbeDex.ReportEngine.Charts
{
    public partial class Line
    {
        /// <summary>
        /// Adds one more line series to the chart; the series is recorded in ChartNSeries first,
        /// so a setup that runs here takes its primary series from ChartNSeries[0].
        /// </summary>
        public void GenerateStackedLine(ChartSeries newSeries, NChartControl ncc)
        {
            ChartNSeries.Add(newSeries);

            if (!chartSetup)
            {
                SetupChart(ncc);
                chartSetup = true;
            }

            NSeries nsNewSeries = ChartN.Series.Add(isSmoothChart ? SeriesType.SmoothLine : SeriesType.Line);
            nsNewSeries.Name = newSeries.ChartSeriesName;
            nsNewSeries.Legend.Format = LegendTextFormat;
            nsNewSeries.DataLabelStyle.Format = ChartLabelFormat;
            AddDataPoints(nsNewSeries, newSeries);
        }

        /// <summary>
        /// One-time chart layout and the primary series, as for bars and areas.
        /// </summary>
        private void SetupChart(NChartControl ncc)
        {
            ChartN = ncc.Charts[0];

            ChartN.Axis(StandardAxis.Depth).Visible = false;
            ChartN.BoundsMode = BoundsMode.Stretch;
            ChartN.Projection.SetPredefinedProjection(PredefinedProjection.Axonometric);
            ChartN.Projection.Elevation = -1;
            ChartN.Projection.Rotation = -22;
            ChartN.Wall(ChartWallType.Back).Width = 0;
            ChartN.Wall(ChartWallType.Floor).Width = 0;
            ChartN.Wall(ChartWallType.Left).Width = 6;

            if (axisTitleX != "" || axisTitleY != "")
            {
                Height -= 5;
                Width -= 5;
            }
            if (xAxisAngle > 0)
            {
                Height -= 8;
            }

            ChartN.Location = new NPointL(new NLength(LocX, NRelativeUnit.ParentPercentage), new NLength(LocY, NRelativeUnit.ParentPercentage));
            ChartN.Size = new NSizeL(new NLength(Width, NRelativeUnit.ParentPercentage), new NLength(Height, NRelativeUnit.ParentPercentage));

            nchartSeries = ChartN.Series.Add(isSmoothChart ? SeriesType.SmoothLine : SeriesType.Line);
            nchartSeries.Name = ChartNSeries[0].ChartSeriesName;
            nchartSeries.DataLabelStyle.Format = ChartLabelFormat;
            nchartSeries.Legend.Format = LegendTextFormat;

            ChartN.DisplayOnLegend = ncc.Legends[0];
        }
    }
}
