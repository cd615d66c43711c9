/*
 * Draws a line chart from the first ChartSeries into an NChartControl. RenderChart applies the
 * base styling, runs SetupChart once per instance, reloads the series' points through
 * AddDataPoints, then sets a fixed 0 to 200 Y view and configures the X axis. Custom X labels are
 * used only when their count matches the number of points, and the AxisLabelsX setter already
 * rejects lists whose length differs from the first series' data. Long labels tilt the X labels
 * and shrink the chart height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI.WebControls;
using Nevron.Chart;
using Nevron.Chart.WebForm;
using Nevron.GraphicsCore;

namespace EvbeDex.ReportEngine.Charts
{
    public partial class Line : Chart

    {
        /// <summary>
        /// The Nevron series that RenderChart fills with points; it is read without a null check
        /// there.
        /// </summary>
        private NSeries nchartSeries;
        private bool isSmoothChart;

        private string axisTitleX;
        private string axisTitleY;
        private int axisMinorCountY;
        private List<string> axisLabelsX;
        private float xAxisAngle;
        /// <summary>
        /// Guards SetupChart so it runs only on the first RenderChart call of this instance.
        /// </summary>
        private bool chartSetup = false;

        public Line() : base()
        {
            isSmoothChart = false;

            axisTitleX = "";
            axisTitleY = "";
            axisMinorCountY = 0;
            axisLabelsX = new List<string>();
            xAxisAngle = 0;
        }

        public Line(bool isChart3D, string chartTitle, ChartSeries chartSeries, bool isSmoothChart)
            : base(isChart3D, chartTitle, chartSeries)
        {
            this.isSmoothChart = isSmoothChart;

            axisTitleX = "";
            axisTitleY = "";
            axisMinorCountY = 0;
            axisLabelsX = new List<string>();
            xAxisAngle = 0;
        }

        /// <summary>
        /// The steps must stay in this order: base styling runs first, setup runs before
        /// nchartSeries is used, and points are loaded before their count is compared with the
        /// label count.
        /// </summary>
        public override NChartControl RenderChart(NChartControl ncc)
        {
            ncc = GenerateChartBasics(ncc);

            if (!chartSetup)
            {
                SetupChart(ncc);
                chartSetup = true;
            }

            // LegendTextFormat comes from the base class and is reapplied on each render.
            nchartSeries.Legend.Format = LegendTextFormat;
            // Existing data points are cleared first, so rendering the same instance twice does
            // not append the points again.
            nchartSeries.ClearDataPoints();
            AddDataPoints(nchartSeries, ChartNSeries[0]);

            //NAxis y axis setup. Sets Range, Grid, Origin, and Labels
            NAxis YAxis = ChartN.Axis(StandardAxis.PrimaryY);
            // The Y view is pinned to 0 to 200 regardless of the data values.
            YAxis.View = new NRangeAxisView(new NRange1DD(0, 200), true, false);
            NNumericScaleConfigurator yscale = (NNumericScaleConfigurator)YAxis.ScaleConfigurator;
            yscale.Title.Angle = new NScaleLabelAngle(ScaleLabelAngleMode.Scale, 90);
            yscale.Title.Text = axisTitleY;
            yscale.MinorTickCount = axisMinorCountY;
            // UseOrigin with Origin 0 anchors the Y scale at zero.
            yscale.UseOrigin = true;
            yscale.Origin = 0;

            //NAxis x axis setup. Sets Range, Labels, Grid, and Tick Marks
            NStandardScaleConfigurator setup = (NStandardScaleConfigurator)ChartN.Axis(StandardAxis.PrimaryX).ScaleConfigurator;
            setup.Title.Angle = new NScaleLabelAngle(ScaleLabelAngleMode.Scale, 0);
            setup.LabelStyle.Angle = new NScaleLabelAngle(ScaleLabelAngleMode.Scale, xAxisAngle);
            setup.MajorGridStyle.SetShowAtWall(ChartWallType.Floor, true);
            setup.MajorTickMode = MajorTickMode.AutoMaxCount;
            // An empty fit-mode array turns off automatic label fitting, so the angle and font set
            // here are used as given.
            setup.LabelFitModes = new LabelFitMode[0];
            setup.LabelStyle.TextStyle.FontStyle = new NFontStyle("Verdana", 8.0f);
            setup.Title.Text = axisTitleX;
            setup.InnerMajorTickStyle.Length = new NLength(2);
            setup.OuterMajorTickStyle.Length = new NLength(2);
            setup.RulerStyle.Height = new NLength(0.04f, NRelativeUnit.ParentPercentage);

            int datapoints = nchartSeries.GetDataPointCount();
            // Labels replace the automatic ones only when there is one per point; for example, 5
            // points with 4 labels keep the automatic labels.
            if (datapoints == axisLabelsX.Count)
            {
                setup.AutoLabels = false;
                setup.Labels.Clear();
                int pointsAdded = 0;
                bool verticalAdjust = false;
                // Bounded by both counts, which are equal here, so each label is added once and in
                // order.
                while (axisLabelsX.Count - 1 >= pointsAdded && datapoints - 1 >= pointsAdded)
                {
                    // The first label longer than 15 characters, with more than 3 labels, tilts
                    // all labels to -15 degrees, sets font size 6 and lowers Height by 10 once.
                    // For example, with 5 labels whose second is 20 characters, Height drops from
                    // 78 to 68 at index 1. The reduced Height is stored in the object, so it stays
                    // reduced afterwards.
                    if (axisLabelsX[pointsAdded].Length > 15 && axisLabelsX.Count > 3 && !verticalAdjust)
                    {
                        setup.LabelStyle.Angle = new NScaleLabelAngle(ScaleLabelAngleMode.Scale, -15);
                        setup.LabelStyle.TextStyle.FontStyle = new NFontStyle("Verdana", 6);
                        Height = Height - 10;
                        ChartN.Size = new NSizeL(new NLength(Width, NRelativeUnit.ParentPercentage), new NLength(Height, NRelativeUnit.ParentPercentage));
                        verticalAdjust = true;
                    }
                    setup.Labels.Add(axisLabelsX[pointsAdded]);
                    pointsAdded++;
                }
            }

            return ncc;
        }

        // Adds the data points onto the chart
        private void AddDataPoints(NSeries nSeries, ChartSeries newSeries)
        {
            NColorFillStyle seriesFillStyle = new NColorFillStyle(newSeries.SeriesFillColor);

            if (IsLegendSeries)
            {
                nSeries.Legend.Mode = SeriesLegendMode.Series;
                nSeries.FillStyle = seriesFillStyle;

                // borders
                nSeries.BorderStyle.Color = newSeries.SeriesFillColor;
                nSeries.BorderStyle.Width = new NLength(3, NGraphicsUnit.Pixel);

                // adjust the line chart to better fit in with the other NChartControl items we've created
                nSeries.Chart.Depth = 10; // adjusts the line chart's 3d depth
            }
            else
            {
                nSeries.Legend.Mode = SeriesLegendMode.DataPoints;
                seriesFillStyle = null;
            }

            for (int i = 0; i <= newSeries.ChartNData.Count - 1; i++)
            {
                if (seriesFillStyle == null)
                {
                    seriesFillStyle = new NColorFillStyle(newSeries.ChartNData[i].DataPointColor);
                }

                if (newSeries.ChartNData.Count == 1) // helps to make the points more obvious
                {
                    nSeries.MarkerStyle.Visible = true;
                    nSeries.MarkerStyle.PointShape = PointShape.Cylinder;
                    nSeries.MarkerStyle.FillStyle = seriesFillStyle;
                    nSeries.MarkerStyle.Width = new NLength(4);
                    nSeries.MarkerStyle.Height = new NLength(4);
                }

                // Each point carries its value and its name as the label; in data-point mode it is
                // also given the fill style.
                if (IsLegendSeries)
                {
                    nSeries.AddDataPoint(new NDataPoint(newSeries.ChartNData[i].DataValue, newSeries.ChartNData[i].DataName));
                }
                else
                {
                    nSeries.AddDataPoint(new NDataPoint(newSeries.ChartNData[i].DataValue, newSeries.ChartNData[i].DataName, seriesFillStyle));
                }
            }
        }

        // getters and setters
        public bool IsSmoothChart
        {
            get { return isSmoothChart; }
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
        /// <summary>
        /// Negative counts are ignored and the previous value stays.
        /// </summary>
        public int AxisMinorCountY
        {
            get { return axisMinorCountY; }
            set
            {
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
                // A label list is accepted only if its length equals the number of data points of
                // the first series; otherwise the assignment is silently ignored.
                if (ChartNSeries[0].ChartNData.Count == value.Count)
                {
                    axisLabelsX = value;
                }
            }
        }
        /// <summary>
        /// Angle in degrees for the X labels at render time; the long-label rule in RenderChart
        /// overrides it with -15.
        /// </summary>
        public float XAxisAngle
        {
            get { return xAxisAngle; }
            set { xAxisAngle = value; }
        }
    }
}
