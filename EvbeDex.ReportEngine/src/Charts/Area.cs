/*
 * Builds an area or smooth-area chart on a web chart control from ChartSeries data, adding axis
 * titles, X labels and stacked series to the base Chart. SetupChart runs once per instance,
 * guarded by chartSetup: it binds ChartN to the control's first chart, sizes it and creates the
 * primary series. RenderChart and GenerateStackedArea both call it first. GenerateStackedArea
 * registers and plots each extra series. RenderChart fills the primary series from ChartNSeries[0]
 * when it is empty, then styles the axes. AddDataPoints raises HighestValue, which RenderChart
 * reads for the Y ticks, so data is added before the axis step.
 */
using Nevron.Chart;
using Nevron.Chart.WebForm;
using Nevron.GraphicsCore;
using EvbeDex.ReportEngine.Charts;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvbeDex.ReportEngine.Charts
{
    /// <summary>
    /// Creates a "Area" that contains one or more sets of data
    /// </summary>
    public class Area : Chart
    {
        #region Variable Declaration

        /// <summary>
        /// Primary series created by SetupChart and filled from ChartNSeries[0]. It is null until
        /// setup runs, so RenderChart reads it only after the setup guard.
        /// </summary>
        private NSeries nchartSeries;

        private bool isSmoothChart;
        private string axisTitleX;
        private string axisTitleY;
        private int axisMinorCountY;
        /// <summary>
        /// Labels for the X-axis data points. RenderChart uses them only when their count equals
        /// the primary series' point count.
        /// </summary>
        private List<string> axisLabelsX;
        /// <summary>
        /// Label rotation in degrees. A positive value also takes 8 off Height in SetupChart.
        /// </summary>
        private float xAxisAngle;
        /// <summary>
        /// Set after the first SetupChart so the series, projection and size reductions happen
        /// once. A second SetupChart would add another primary series and shrink Height and Width
        /// again.
        /// </summary>
        private bool chartSetup;
        /// <summary>
        /// Read by AddDataPoints to pick transparency. The stacked branches decrement it, so it
        /// counts down across calls.
        /// </summary>
        private int numSeries;

        #endregion

        #region CTOR

        public Area()
        {
            isSmoothChart = false;
            axisTitleX = "";
            axisTitleY = "";
            axisMinorCountY = 0;
            axisLabelsX = new List<string>();
            xAxisAngle = 0.0f;

            chartSetup = false;
            numSeries = 0;
        }

        /// <summary>
        /// Applies the same defaults as the parameterless constructor, takes the smooth flag from
        /// the caller and hands the other arguments to the base Chart.
        /// </summary>
        public Area(bool isChart3D, String chartTitle, ChartSeries chartSeries, bool isSmoothChart)
            : base(isChart3D, chartTitle, chartSeries)
        {
            this.isSmoothChart = isSmoothChart;
            axisTitleX = "";
            axisTitleY = "";
            axisMinorCountY = 0;
            axisLabelsX = new List<string>();
            xAxisAngle = 0.0f;

            chartSetup = false;
            numSeries = 0;
        }

        #endregion

        #region Functions

        public override NChartControl RenderChart(NChartControl ncc)
        {
            // The returned control replaces ncc, so setup and the return value both use what
            // GenerateChartBasics hands back.
            ncc = base.GenerateChartBasics(ncc);

            if (!chartSetup)
            {
                SetupChart(ncc);
                chartSetup = true;
            }

            // The primary series is filled only while it is empty, so a repeated RenderChart
            // doesn't duplicate points. Passing true marks it as the first series for the
            // transparency rules.
            if (nchartSeries.GetDataPointCount() == 0)
            {
                AddDataPoints(nchartSeries, ChartNSeries[0], true);
            }

            NAxis axisY = ChartN.Axis(StandardAxis.PrimaryY);
            // Pins the visible Y range to 0 to 200, whatever HighestValue is.
            axisY.View = new NRangeAxisView(new NRange1DD(0, 200), true, false);

            // The cast requires a numeric scale configurator on the Y axis. Any other type throws
            // InvalidCastException.
            NNumericScaleConfigurator scY = (NNumericScaleConfigurator)axisY.ScaleConfigurator;

            scY.Title.Angle = new NScaleLabelAngle(ScaleLabelAngleMode.Custom, 90);

            //if the highest value is one of the adjuster values, use custom ticks on y axis
            if (AdjusterValues.Contains(HighestValue.ToString()))
            {
                // Matches the string form of HighestValue. The ticks sit at zero, half, full and
                // one and a half times the maximum: with HighestValue 100 they are 0, 50, 100 and
                // 150.
                scY.MajorTickMode = MajorTickMode.CustomScaleTicks;
                // Clearing first stops ticks from an earlier render from piling up.
                scY.CustomMajorTicks.Clear();
                scY.CustomMajorTicks.Add(0);
                scY.CustomMajorTicks.Add(HighestValue / 2);
                scY.CustomMajorTicks.Add(HighestValue);
                scY.CustomMajorTicks.Add((HighestValue / 2) + HighestValue);
            }

            scY.Title.Text = axisTitleY;
            // Never negative, because the AxisMinorCountY setter ignores negative values.
            scY.MinorTickCount = axisMinorCountY;

            // The cast requires the X axis to use a standard scale configurator.
            NStandardScaleConfigurator scX = (NStandardScaleConfigurator)ChartN.Axis(StandardAxis.PrimaryX).ScaleConfigurator;

            scX.Title.Angle = new NScaleLabelAngle(ScaleLabelAngleMode.Custom, 0);
            scX.LabelStyle.Angle = new NScaleLabelAngle(ScaleLabelAngleMode.Custom, xAxisAngle);
            // Major ticks follow the data labels rather than numeric steps, which lines them up
            // with the labels added below.
            scX.MajorTickMode = MajorTickMode.DataLabelTicks;
            scX.LabelFitModes = new LabelFitMode[0]; // Remove the Labels from Resizing to full font size

            //Set Font & Style of the Major Grids
            scX.LabelStyle.TextStyle.FontStyle = new NFontStyle("Verdana", 8);
            scX.MajorGridStyle.SetShowAtWall(ChartWallType.Left, true);

            scX.InnerMajorTickStyle.Length = new NLength(2);
            scX.OuterMajorTickStyle.Length = new NLength(2);
            scX.Title.Text = axisTitleX;

            int dataPointCount = nchartSeries.GetDataPointCount();
            // Custom labels need exactly one label per point. Otherwise the axis keeps its
            // automatic labels.
            if (dataPointCount == axisLabelsX.Count)
            {
                // Suppress the Labels from Being Generated
                scX.AutoLabels = false;

                //Initialize the Variables & Loop through X-Axis Labels
                int i = 0;
                bool textChanged = false;
                // Bounded by both counts, which are equal here, so i runs from 0 to Count - 1.
                for (; (axisLabelsX.Count - 1) >= i && (dataPointCount - 1) >= i; i++)
                {
                    // The first label over 15 characters, when there are more than 3 labels,
                    // switches every label to a -15 degree angle and a 6pt font. textChanged keeps
                    // this to once per call. Example: with 4 labels where label 2 has 20
                    // characters, the style changes at i = 2 and Height drops by 10.
                    if (axisLabelsX[i].Length > 15 && axisLabelsX.Count > 3 && !textChanged)
                    {
                        //Change Font 
                        scX.LabelStyle.Angle = new NScaleLabelAngle(ScaleLabelAngleMode.Custom, -15);
                        scX.LabelStyle.TextStyle.FontStyle = new NFontStyle("Verdana", 6);
                        Height -= 10; // Adjust for the rotated labels

                        // Size is reapplied because Height changed after SetupChart last set it.
                        ChartN.Size = new NSizeL(new NLength(Width, NRelativeUnit.ParentPercentage), new NLength(Height, NRelativeUnit.ParentPercentage));
                        textChanged = true;
                    }

                    // Add a Edited Label
                    scX.Labels.Add(axisLabelsX[i].ToString());
                }
            }

            return ncc;
        }

        /// <summary>
        /// Registers the series, ensures one-time setup, then creates an area or smooth-area series
        /// with the shared legend and label formats. It fills that series as a non-first series.
        /// </summary>
        public void GenerateStackedArea(ChartSeries newSeries, NChartControl ncc, bool isTransparent)
        {
            ChartNSeries.Add(newSeries); // We need to keep track of these series for correct DataPoint counts

            // If ChartNSeries was empty, the series just added becomes [0], and SetupChart names
            // the primary series after it.
            if (!chartSetup)
            {
                SetupChart(ncc);
                chartSetup = true;
            }

            NSeries nsNewSeries;

            // The type follows isSmoothChart, so stacked series match the primary series.
            if (isSmoothChart)
            {
                nsNewSeries = (NSmoothAreaSeries)ChartN.Series.Add(SeriesType.SmoothArea);
            }
            else
            {
                nsNewSeries = (NAreaSeries)ChartN.Series.Add(SeriesType.Area);
            }

            nsNewSeries.Name = newSeries.ChartSeriesName;
            nsNewSeries.Legend.Format = LegendTextFormat;
            nsNewSeries.DataLabelStyle.Format = ChartLabelFormat;
            // Passing false routes the series through the stacked transparency branches, which
            // count numSeries down.
            AddDataPoints(nsNewSeries, newSeries, false);
        }

        /// <summary>
        /// Height and Width are reduced in place, which is why this must run only once per
        /// instance.
        /// </summary>
        private void SetupChart(NChartControl ncc)
        {
            // All later axis and series work goes through ChartN, taken from the control's first
            // chart.
            ChartN = ncc.Charts[0];

            // Hides the Depth Axis
            ChartN.Axis(StandardAxis.Depth).Visible = false;

            // Allows the Chart to grow 
            ChartN.BoundsMode = BoundsMode.AutoSize;
            // Fixed axonometric view with a slight downward elevation and a -22 rotation. Only the
            // left wall keeps a visible width.
            ChartN.Projection.SetPredefinedProjection(PredefinedProjection.Axonometric);
            ChartN.Projection.Elevation = -1;
            ChartN.Projection.Rotation = -22;
            ChartN.Wall(ChartWallType.Right).Width = 0;
            ChartN.Wall(ChartWallType.Floor).Width = 0;
            ChartN.Wall(ChartWallType.Left).Width = 6;

            //If user is using axis titles, make chart smaller.
            if (axisTitleX != "" || axisTitleY != "")
            {
                // Example: Height 80 and Width 90 with any axis title become 75 and 85 percent of
                // the parent.
                Height -= 5;
                Width -= 5;
            }

            if (xAxisAngle > 0.0f)
            {
                // Makes room for angled labels. Combined with titles, a Height of 80 becomes 67.
                Height -= 8;
            }

            //Location and Size Properties of the Chart
            ChartN.Location = new NPointL(new NLength(LocX, NRelativeUnit.ParentPercentage), new NLength(LocY, NRelativeUnit.ParentPercentage));
            // Location and size are percentages of the parent and use the adjusted values.
            ChartN.Size = new NSizeL(new NLength(Width, NRelativeUnit.ParentPercentage), new NLength(Height, NRelativeUnit.ParentPercentage));

            // Create the series for plot data
            if (isSmoothChart)
            {
                nchartSeries = (NSmoothAreaSeries)ChartN.Series.Add(SeriesType.SmoothArea);
            }
            else
            {
                nchartSeries = (NAreaSeries)ChartN.Series.Add(SeriesType.Area);
            }

            //Set Title for Chart Legend
            nchartSeries.Name = ChartNSeries[0].ChartSeriesName;

            //Set Data Labels
            nchartSeries.DataLabelStyle.Format = ChartLabelFormat;
            nchartSeries.Legend.Format = LegendTextFormat;

            // Offsets to do areas
            if (isSmoothChart)
            {
                ((NSmoothAreaSeries)nchartSeries).DepthPercent = 50.0f;
            }
            else
            {
                ((NAreaSeries)nchartSeries).DepthPercent = 50.0f;
            }
            nchartSeries.BorderStyle.Width = new NLength(0.1f);

            // Legend entries go to the control's first legend.
            ChartN.DisplayOnLegend = ncc.Legends[0];
        }

        // Generates the datapoints for chart (pass in true if first series)
        private void AddDataPoints(NSeries nSeries, ChartSeries chartSeries, bool isFirstSeries)
        {
            // Without a legend series the per-point gradients below start from the series fill
            // color.
            Color color = chartSeries.SeriesFillColor;

            // Set the Legend Mode in Conjunction with AddDataPoints
            if (IsLegendSeries)
            {
                // Legend mode SeriesName gives one legend entry per series and a single series
                // gradient. The else branch lists each data point in the legend.
                nSeries.Legend.Mode = SeriesLegendMode.SeriesName;
                color = chartSeries.SeriesFillColor;
                nSeries.FillStyle = new NGradientFillStyle(Nevron.GraphicsCore.GradientStyle.BottomSpot, GradientVariant.Default, color, Color.White);
            }
            else
            {
                nSeries.Legend.Mode = SeriesLegendMode.DataPoints;
            }

            //Checks to see if there is more than one Series - This is for Transparency
            if (isFirstSeries && numSeries > 1)
            {
                // The first series, when more than one series exists, gets 30% transparency in 3D
                // and 70% in 2D.
                if (IsChart3D)
                {
                    nSeries.FillStyle.SetTransparencyPercent(30);
                }
                else
                {
                    nSeries.FillStyle.SetTransparencyPercent(70);
                }
            }
            else if ((numSeries - 1) > 1 && IsChart3D)
            {
                // A stacked series gets the same percentages while numSeries - 1 exceeds 1, and
                // each call lowers numSeries. With numSeries 4: the first stacked call sees 3 and
                // drops it to 3, the second sees 2 and drops it to 2, and the third sees 1 and
                // stays opaque.
                nSeries.FillStyle.SetTransparencyPercent(30);
                numSeries--;
            }
            else if ((numSeries - 1) > 1 && !IsChart3D)
            {
                nSeries.FillStyle.SetTransparencyPercent(70);
                numSeries--;
            }

            //Generate the Data Points
            for (int i = 0; i <= chartSeries.ChartNData.Count - 1; i++)
            {
                // Only raised here, so it holds the maximum over every series added through this
                // method.
                if (HighestValue < chartSeries.ChartNData[i].DataValue)
                {
                    HighestValue = chartSeries.ChartNData[i].DataValue;
                }

                if (IsLegendSeries)
                {
                    // A plain point, so the series-level fill set above applies.
                    nSeries.AddDataPoint(new NDataPoint(chartSeries.ChartNData[i].DataValue, chartSeries.ChartNData[i].DataName));
                }
                else
                {
                    //Creates a transparent blend data
                    NGradientFillStyle fillStyle = new NGradientFillStyle(Nevron.GraphicsCore.GradientStyle.BottomSpot, GradientVariant.Default, color, Color.White);

                    // A new gradient object is made for each point, so each point carries its own
                    // fill.
                    nSeries.AddDataPoint(new NDataPoint(chartSeries.ChartNData[i].DataValue, chartSeries.ChartNData[i].DataName, fillStyle));
                }
            }
        }

        #endregion

        #region Properties

        public bool IsSmoothChart
        {
            get { return isSmoothChart; }
            // Read each time a series is created. Series that already exist keep their type.
            set { isSmoothChart = value; }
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
                // Negative values are ignored and the previous count stays.
                if (value >= 0)
                {
                    axisMinorCountY = value;
                }
            }
        }

        public List<string> AxisLabelsX
        {
            get { return axisLabelsX; }
            // Accepted only when its count matches the number of data points in the first series;
            // otherwise the value is silently dropped.
            set { if (ChartNSeries.Count > 0 && ChartNSeries[0].ChartNData.Count == value.Count) { axisLabelsX = value; } } // it cant be set if data hasnt been added
        }

        public float XAxisAngle
        {
            get { return xAxisAngle; }
            // The label angle applies on every RenderChart. The height reduction happens only in
            // the first SetupChart.
            set { xAxisAngle = value; }
        }

        public int NumSeries
        {
            get { return numSeries; }
            // AddDataPoints reads and decrements this, so the value set here is used up as series
            // are added.
            set { numSeries = value; }
        }

        #endregion
    }
}
