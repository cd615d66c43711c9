using System;
using System.Collections.Generic;
using Nevron.Chart.WebForm;
using Nevron.GraphicsCore;
using System.Drawing;
using Nevron.Chart;

namespace EvbeDex.ReportEngine.Charts
{
    /// <summary>
    /// The bar class derived from the chart class and used for creating all
    /// bar charts with the specified definitions. Information is extrapolated
    /// into the Nevron Chart class and then imported into the NCC to generate
    /// the chart picture.
    /// </summary>
    public class Bar : Chart
    {
        //Chart Object
        private Nevron.Chart.NBarSeries nchartSeries;

        //Chart Specific Settings
        private string axisTitleX;
        private string axisTitleY;
        private int axisMinorCountY;
        private List<string> axisLabelsX;
        private int xAxisAngle;
        private bool chartSetup; //Checks to see if this chart has been setup before

        /// <summary>
        /// Generates a new Bar chart.
        /// </summary>
        public Bar()
        {
            axisTitleX = "";
            axisTitleY = "";
            axisMinorCountY = 0;
            axisLabelsX = new List<string>();
            xAxisAngle = 0;
            chartSetup = false;
            NumSeries = 0;
        }

        /// <summary>
        /// Generates a new Bar chart with the specified definition.
        /// </summary>
        /// <param name="isChart3D">Boolean value representing whether or not to use a 3D representation.</param>
        /// <param name="chartTitle">The displayed chart title.</param>
        /// <param name="chartSeries">The ChartSeries data item used for grabbing all the Nevron related chart data.</param>
        public Bar(bool isChart3D, string chartTitle, ChartSeries chartSeries)
            : base(isChart3D, chartTitle, chartSeries)
        {
            axisTitleX = "";
            axisTitleY = "";
            axisMinorCountY = 0;
            axisLabelsX = new List<string>();
            xAxisAngle = 0;
            chartSetup = false;
            NumSeries = 0;
        }

        /// <summary>
        /// Used when not a cluster bar, when there is only 1 series to be worried about
        /// </summary>
        /// <param name="ncc">The picture to be generated the chart series info into and returned.</param>
        /// <returns>The chart control with the bar chart rendered into it.</returns>
        public override NChartControl RenderChart(NChartControl ncc)
        {
            ncc = GenerateChartBasics(ncc);

            // SetupChart adds a fresh bar series each time it runs, so the flag keeps repeated
            // renders from stacking duplicate series onto the chart.
            if (!chartSetup)
            {
                SetupChart(ncc);
                chartSetup = true;
            }

            // The single-series path always renders only the first entry of ChartNSeries, so at
            // least one series must have been supplied before this call.
            if (nchartSeries.GetDataPointCount() == 0)
            {
                AddDataPoints(nchartSeries, ChartNSeries[0], true);
            }

            //Axis Settings

            //Sets up the Y-axis settings and adjusts the time to see
            //the bottom of the chart better
            NAxis axis = ChartN.Axis(StandardAxis.PrimaryY);
            // The axis view is fixed to the range 0 to 200, so any value above 200 is drawn past
            // the visible top of the plot.
            axis.View = new NRangeAxisView(new Nevron.GraphicsCore.NRange1DD(0, 200), true, false);

            NNumericScaleConfigurator yConfigurator = (NNumericScaleConfigurator)axis.ScaleConfigurator;

            //Sets up the Y-axis settings and ticks
            yConfigurator.Title.Angle = new NScaleLabelAngle(ScaleLabelAngleMode.Scale, 90);
            yConfigurator.Title.Text = axisTitleY;
            // Custom ticks apply only when the highest value, as text, appears in AdjusterValues.
            // For a highest value of 40 the ticks are 0, 20, 40 and 60, leaving headroom above the
            // tallest bar.
            if (AdjusterValues.Contains(
                HighestValue.ToString()))
            {
                yConfigurator.MajorTickMode = MajorTickMode.Custom;
                yConfigurator.CustomMajorTicks.Clear();
                yConfigurator.CustomMajorTicks.Add(0);
                // HighestValue / 2 follows the type of HighestValue, so if that type is integral
                // an odd maximum rounds down, e.g. 45 gives 22.
                yConfigurator.CustomMajorTicks.Add(HighestValue / 2);
                yConfigurator.CustomMajorTicks.Add(HighestValue);
                yConfigurator.CustomMajorTicks.Add((HighestValue / 2) + HighestValue);
            }

            yConfigurator.MinorTickCount = axisMinorCountY;
            yConfigurator.UseOrigin = true;
            yConfigurator.Origin = 0;

            //Sets up the X-axis settings
            NStandardScaleConfigurator xConfigurator = (NStandardScaleConfigurator)ChartN.Axis(StandardAxis.PrimaryX).ScaleConfigurator;
            xConfigurator.Title.Angle = new NScaleLabelAngle(ScaleLabelAngleMode.Scale, 0);
            xConfigurator.LabelStyle.Angle = new NScaleLabelAngle(ScaleLabelAngleMode.Scale, xAxisAngle);
            xConfigurator.MajorTickMode = MajorTickMode.AutoMinDelta;
            // An empty fit-mode array stops the scale from staggering, wrapping or hiding labels
            // on its own, so the angle and font set here are what take effect.
            xConfigurator.LabelFitModes = new LabelFitMode[0];
            xConfigurator.LabelStyle.TextStyle.FontStyle = new Nevron.GraphicsCore.NFontStyle("Verdana", 8); //To keep labels equal in size
            xConfigurator.Title.Text = axisTitleX;
            xConfigurator.MajorGridStyle.SetShowAtWall(ChartWallType.Left, true);
            xConfigurator.InnerMajorTickStyle.Length = new NLength(2);
            xConfigurator.OuterMajorTickStyle.Length = new NLength(2);

            //Grabs labels if applicable
            int dataPoints = nchartSeries.GetDataPointCount();
            // Text labels replace the automatic ones only when there is exactly one label per data
            // point. Otherwise the axis keeps its automatic labels.
            if (dataPoints == axisLabelsX.Count)
            {
                //Adds text as labels
                xConfigurator.AutoLabels = false;
                bool labelsAdjusted = false;
                for (int i = 0; i <= axisLabelsX.Count - 1 && (dataPoints - 1) >= i; i++)
                {
                    //Changes graph to nestled items if string is too large
                    if (axisLabelsX[i].Length > 15 && axisLabelsX.Count > 3 && !labelsAdjusted)
                    {
                        xConfigurator.LabelStyle.Angle = new NScaleLabelAngle(ScaleLabelAngleMode.Scale, -15);
                        xConfigurator.LabelStyle.TextStyle.FontStyle = new Nevron.GraphicsCore.NFontStyle("Verdana", 6); //To keep labels equal in size
                        // Height is a parent percentage and is reduced in place, so each render
                        // that takes this branch makes the chart 10 points shorter again.
                        Height -= 10;
                        ChartN.Size = new NSizeL(new NLength(Width, NRelativeUnit.ParentPercentage), new NLength(Height, NRelativeUnit.ParentPercentage));
                        labelsAdjusted = true;
                    }

                    xConfigurator.Labels.Add(axisLabelsX[i].ToString());
                }
            }

            return ncc;
        }

        /// <summary>
        /// Used when a cluster bar. Adds the given chart series to the chart and
        /// generates it using the same color scheme.
        /// </summary>
        /// <param name="newSeries">The ChartSeries object to add to the cluster.</param>
        /// <param name="ncc">The chart control the series is generated into.</param>
        /// <param name="isTransparent">Whether the series should be transparent.</param>
        public void GenerateClusterBar(ChartSeries newSeries, NChartControl ncc, bool isTransparent)
        {
            //Setup Variables
            ChartNSeries.Add(newSeries);

            // When a cluster starts without a prior RenderChart, setup still creates the base
            // series from ChartNSeries[0], which here is the series just added.
            if (!chartSetup)
            {
                SetupChart(ncc);
                chartSetup = true;
            }

            //Sets up the bar series
            NBarSeries nchartSeries = (NBarSeries)ChartN.Series.Add(SeriesType.Bar);
            nchartSeries.Name = newSeries.ChartSeriesName;
            nchartSeries.DataLabelStyle.VertAlign = Nevron.VertAlign.Top;
            nchartSeries.DataLabelStyle.ArrowLength = new NLength(0);
            nchartSeries.Legend.Format = LegendTextFormat;
            nchartSeries.DataLabelStyle.Format = ChartLabelFormat;

            // In 3D the series sit one behind another along the depth axis. In 2D they sit side by
            // side in each category.
            if (IsChart3D == true)
            {
                nchartSeries.MultiBarMode = MultiBarMode.Series;
            }
            else
            {
                nchartSeries.MultiBarMode = MultiBarMode.Clustered;
            }

            AddDataPoints(nchartSeries, newSeries, false);
        }

        public void GenerateStackedBar(ChartSeries newSeries, NChartControl ncc)
        {
            //Setup Variables
            ChartNSeries.Add(newSeries);

            if (!chartSetup)
            {
                SetupChart(ncc);
                chartSetup = true;
            }

            //Sets up the bar series
            NBarSeries nchartSeries = (NBarSeries)ChartN.Series.Add(SeriesType.Bar);
            nchartSeries.Name = newSeries.ChartSeriesName;
            // Stacked mode stacks this series on top of the series added before it, so the order
            // of calls sets the vertical order of the segments.
            nchartSeries.MultiBarMode = MultiBarMode.Stacked;
            nchartSeries.DataLabelStyle.VertAlign = Nevron.VertAlign.Top;
            nchartSeries.DataLabelStyle.ArrowLength = new NLength(0);
            nchartSeries.Legend.Format = LegendTextFormat;
            nchartSeries.DataLabelStyle.Format = ChartLabelFormat;

            AddDataPoints(nchartSeries, newSeries, false);
        }

        /// <summary>
        /// General setup before information is generated for the chart
        /// </summary>
        private void SetupChart(NChartControl ncc)
        {
            ChartN = ncc.Charts[0];

            //Sets up the axes visuals
            ChartN.Axis(StandardAxis.Depth).Visible = false;
            ChartN.BoundsMode = BoundsMode.Stretch;
            ChartN.Projection.SetPredefinedProjection(PredefinedProjection.Axonometric);
            ChartN.Projection.Elevation = -1;
            ChartN.Projection.Rotation = -22;
            ChartN.Wall(ChartWallType.Back).Width = 0;
            ChartN.Wall(ChartWallType.Floor).Width = 0;
            ChartN.Wall(ChartWallType.Left).Width = 6;

            //Sets fonts and alignment, adjusts for different chart types
            if (axisTitleX != "" || axisTitleY != "")
            {
                // Shrinks the plot area to leave room for axis titles, and further below for
                // angled X labels. Each call reduces the size stored in Height and Width.
                Height -= 5;
                Width -= 5;
            }
            if (xAxisAngle > 0)
            {
                Height -= 8;
            }

            ChartN.Location = new NPointL(new NLength(LocX, NRelativeUnit.ParentPercentage), new NLength(LocY, NRelativeUnit.ParentPercentage));
            ChartN.Size = new NSizeL(new NLength(Width, NRelativeUnit.ParentPercentage), new NLength(Height, NRelativeUnit.ParentPercentage));

            //Sets up the bar series
            nchartSeries = (NBarSeries)ChartN.Series.Add(SeriesType.Bar);
            nchartSeries.Name = ChartNSeries[0].ChartSeriesName;
            nchartSeries.MultiBarMode = MultiBarMode.Series;
            nchartSeries.DataLabelStyle.VertAlign = Nevron.VertAlign.Top;
            nchartSeries.DataLabelStyle.ArrowLength = new NLength(0);
            nchartSeries.DataLabelStyle.Format = ChartLabelFormat;
            nchartSeries.Legend.Format = LegendTextFormat;
            nchartSeries.DepthPercent = 50;
            nchartSeries.BorderStyle.Width = new NLength(.10f);

            // Ties the chart to the first legend of the control, so the control must already hold
            // at least one legend.
            ChartN.DisplayOnLegend = ncc.Legends[0];
        }

        /// <summary>
        /// All formatting, graphing, and interaction of the data points. Adds needed settings
        /// to the chart series and legends.
        /// </summary>
        /// <param name="nSeries">The NBarSeries object for the chart.</param>
        /// <param name="chartSeries">The ChartSeries object grabbed from the XML or other source.</param>
        /// <param name="isFirstSeries">Whether this is the first series of the chart.</param>
        private void AddDataPoints(NSeries nSeries, ChartSeries chartSeries, bool isFirstSeries)
        {
            // Without a legend series every data point gets a gradient from the series fill
            // color to white.
            Color color = chartSeries.SeriesFillColor;
            if (IsLegendSeries)
            {
                //Adds legend if specified first
                nSeries.Legend.Mode = SeriesLegendMode.DataPoints;

                color = chartSeries.SeriesFillColor;

                //Sets fill color
                nSeries.FillStyle = new NGradientFillStyle(GradientStyle.Elliptic, GradientVariant.Variant1, color, Color.White);
            }
            else
            {
                nSeries.Legend.Mode = SeriesLegendMode.Series;
            }

            //Sets transparency when in cluster
            if (isFirstSeries && NumSeries > 1 && IsChart3D)
            {
                nSeries.FillStyle.SetTransparencyPercent(30);
            }
            else
            {
                // Later series take the transparency only while NumSeries - 1 is above 1, and each
                // one lowers NumSeries. With NumSeries at 4 only the next two series become
                // transparent.
                if (NumSeries - 1 > 1 && IsChart3D)
                {
                    nSeries.FillStyle.SetTransparencyPercent(30);
                    NumSeries--;
                }
            }

            //Goes through and adds data elements to the series
            for (int i = 0; i <= chartSeries.ChartNData.Count - 1; i++)
            {
                //Finds highest value for percentages
                if (HighestValue < chartSeries.ChartNData[i].DataValue)
                {
                    HighestValue = chartSeries.ChartNData[i].DataValue;
                }

                //Adds the data to the series. Works with a list of Nevron datapoints
                //If else is due to charts with legends requiring backgrounds to be clear for
                //any clustered bar charts. 
                if (IsLegendSeries)
                {
                    nSeries.AddDataPoint(new NDataPoint(chartSeries.ChartNData[i].DataValue,
                        chartSeries.ChartNData[i].DataName));
                }
                else
                {
                    //Color and new data added at once, adds Nevron datapoint to the list.
                    NGradientFillStyle gFill = new NGradientFillStyle(GradientStyle.Elliptic, GradientVariant.Variant1, color, Color.White);
                    nSeries.AddDataPoint(new NDataPoint(chartSeries.ChartNData[i].DataValue,
                        chartSeries.ChartNData[i].DataName, gFill));
                }

            }
        }

        public string AxisTitleX
        {
            get { return axisTitleX; }
            set { axisTitleX = value; }
        }

        public string AxisTitleY
        {
            get { return axisTitleY; }
            set { axisTitleY = value; }
        }

        public int AxisMinorCountY
        {
            get { return axisMinorCountY; }
            set
            {
                // Negative counts are silently ignored and the previous value is kept.
                if (value >= 0)
                {
                    axisMinorCountY = value;
                }
            }
        }

        public List<string> AxisLabelsX
        {
            get { return axisLabelsX; }
            set
            {
                // The list is taken only when its length matches the data points of the first
                // series. Otherwise the old labels stay and nothing signals the rejection. The
                // first series must exist before this setter is used.
                if (ChartNSeries[0].ChartNData.Count == value.Count)
                {
                    axisLabelsX = value;
                }
            }
        }

        public int XAxisAngle
        {
            get { return xAxisAngle; }
            set { xAxisAngle = value; }
        }

        /// <summary>
        /// Read by AddDataPoints to decide the transparency of clustered 3D series, and lowered
        /// there as series are added.
        /// </summary>
        public int NumSeries { get; set; }
    }
}
