/*
 * Holds the shared settings for a chart drawn into a Nevron NChartControl and applies the common
 * look before a subclass draws its data. A subclass implements RenderChart, calls
 * GenerateChartBasics first to set the render device, background gradient, border, optional header
 * and legend, and then fills in its axes and series. Both constructors set the same defaults and
 * put one ChartSeries in ChartNSeries, so code reading ChartNSeries[0] finds an entry unless the
 * list is replaced. Width and Height are later used by Line as percentages of the parent area.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI.WebControls;
using Nevron.Chart;
using Nevron.Chart.WebForm;
using Nevron.GraphicsCore;

namespace EvbeDex.ReportEngine.Charts
{
    public abstract class Chart
    {
        private bool isChart3D;
        private bool isLegendSeries;
        private bool isHeader;

        private int width;
        private int height;
        private int locX;
        private int locY;

        private string legendTextFormat;
        private string chartTitle;
        private string chartLabelFormat;

        private Color beginChartColor;
        private Color endChartColor;
        private BorderStyle chartBorder;

        /// <summary>
        /// Replaced by the control's first legend in GenerateChartBasics, so the NLegend made by
        /// the constructors is discarded at that point.
        /// </summary>
        private NLegend legend;
        /// <summary>
        /// Both constructors leave this null; it must be assigned through ChartN before a subclass
        /// such as Line reads its axes or sets its size.
        /// </summary>
        private NChart chart;
        private List<ChartSeries> chartSeries;
        private List<string> adjusterValues;
        private double highestValue;

        /// <summary>
        /// Implementations receive the control, configure it and return it; Line passes it through
        /// GenerateChartBasics before adding its own settings.
        /// </summary>
        public abstract NChartControl RenderChart(NChartControl ncc);

        public Chart()
        {
            isChart3D = true;
            isLegendSeries = true;
            isHeader = false;

            // Line reads Width and Height as percentages of the parent, so 78 means the chart
            // takes 78% of the parent in each direction.
            width = 78;
            height = 78;
            locX = 10;
            locY = 10;

            legendTextFormat = "<label>";
            chartTitle = "";
            chartLabelFormat = "";

            // Both gradient ends are white, so the background stays plain white until either color
            // is changed.
            beginChartColor = Color.FromArgb(255, 255, 255);
            endChartColor = Color.FromArgb(255, 255, 255);
            chartBorder = BorderStyle.None;

            legend = new NLegend();
            highestValue = 0;

            chartSeries = new List<ChartSeries>();
            // Seeding one empty series keeps ChartNSeries[0] valid for GenerateChartBasics and for
            // subclasses that read the first series.
            chartSeries.Add(new ChartSeries());
        }

        public Chart(bool isChart3D, string chartTitle, ChartSeries newSeries)
        {
            this.isChart3D = isChart3D;
            isLegendSeries = true;
            isHeader = false;

            width = 78;
            height = 78;
            locX = 10;
            locY = 10;

            legendTextFormat = "<label>";
            this.chartTitle = chartTitle;
            chartLabelFormat = "";

            beginChartColor = Color.FromArgb(255, 255, 255);
            endChartColor = Color.FromArgb(255, 255, 255);
            chartBorder = BorderStyle.None;

            legend = new NLegend();
            highestValue = 0;

            chartSeries = new List<ChartSeries>();
            // newSeries is stored as given, and index 0 is the entry that later steps read.
            chartSeries.Add(newSeries);
        }

        /// <summary>
        /// Sets the styling every chart type shares and returns the same control it was given, so
        /// callers can reassign their reference to the result.
        /// </summary>
        protected NChartControl GenerateChartBasics(NChartControl ncc)
        {
            ncc.Visible = true;
            if (IsChart3D)
            {
                // If assigning the OpenGL device throws, the control falls back to GDI instead of
                // failing the render; 2D charts use GDI directly.
                try
                {
                    ncc.Settings.RenderDevice = RenderDevice.OpenGL;
                }
                catch
                {
                    ncc.Settings.RenderDevice = RenderDevice.GDI;
                }
            }
            else
            {
                ncc.Settings.RenderDevice = RenderDevice.GDI;
            }

            ncc.Settings.EnableJittering = true;
            ncc.Settings.ShapeRenderingMode = ShapeRenderingMode.AntiAlias;
            ncc.BackgroundStyle.FillStyle = new NGradientFillStyle(GradientStyle.Horizontal, GradientVariant.Variant1,
                                                                     BeginChartColor, EndChartColor);

            ncc.BorderStyle = ChartBorder;
            // With no border requested, the frame's inner border is also set to zero width so no
            // edge is drawn around the background.
            if (ChartBorder == BorderStyle.None)
            {
                NStandardFrameStyle borderStyle = new NStandardFrameStyle();
                borderStyle.InnerBorderWidth = new NLength(0);
                ncc.BackgroundStyle.FrameStyle = borderStyle;
            }
            ncc.ControlStyle.BorderWidth = Unit.Empty;
            
            // The header appears only when IsHeader is set; it shows ChartTitle placed 2% in from
            // the parent's left and top edges and aligned bottom-right.
            if (isHeader)
            {
                NLabel HeaderLabel = ncc.Labels.AddHeader(ChartTitle);
                HeaderLabel.TextStyle.BackplaneStyle.Shape = BackplaneShape.SmoothEdgeRectangle;
                HeaderLabel.TextStyle.BackplaneStyle.FillStyle = new NGradientFillStyle(GradientStyle.Horizontal,
                    GradientVariant.Variant1, Color.LightSteelBlue, Color.White);
                HeaderLabel.TextStyle.FontStyle = new NFontStyle("Microsoft Sans Serif", 10, FontStyle.Bold);
                HeaderLabel.Location = new NPointL(new NLength(2, NRelativeUnit.ParentPercentage),
                    new NLength(2, NRelativeUnit.ParentPercentage));
                HeaderLabel.ContentAlignment = ContentAlignment.BottomRight;
            }

            // The control's first legend becomes the one this object exposes, made 50%
            // transparent, docked right and sized automatically.
            legend = ncc.Legends[0];
            legend.FillStyle.SetTransparencyPercent(50);
            legend.SetPredefinedLegendStyle(PredefinedLegendStyle.Right);
            legend.UseAutomaticSize = true;
            // When the legend lists data points rather than series, the first series' name becomes
            // the legend header.
            if (!isLegendSeries)
            {
                legend.Header.Text = ChartNSeries[0].ChartSeriesName;
            }
            return ncc;
        }

        /// <summary>
        /// Builds 113 scale steps: 1, 2, 4, then 10 to 100 in tens, then the loop adds 100 values
        /// from 1000 up to 100 × 1000 = 100000.
        /// </summary>
        private List<string> GenerateAdjustments()
        {
            List<string> adjustments = new List<string>();
            adjustments.Add("1");
            adjustments.Add("2");
            adjustments.Add("4");
            adjustments.Add("10");
            adjustments.Add("20");
            adjustments.Add("30");
            adjustments.Add("40");
            adjustments.Add("50");
            adjustments.Add("60");
            adjustments.Add("70");
            adjustments.Add("80");
            adjustments.Add("90");
            adjustments.Add("100");
            int counter = 0;
            for (int i = 0; i < 100; i++)
            {
                counter += 1000;
                adjustments.Add(counter.ToString());
            }
            return adjustments;
        }

        public bool IsChart3D
        {
            get { return isChart3D; }
            set { isChart3D = value; }
        }
        public bool IsLegendSeries
        {
            get { return isLegendSeries; }
            set { isLegendSeries = value; }
        }
        public bool IsHeader
        {
            get { return isHeader; }
            set { isHeader = value; }
        }

        /// <summary>
        /// Negative sizes are ignored and the previous value is kept; zero is accepted.
        /// </summary>
        public int Width
        {
            get { return width; }
            set
            {
                if (value >= 0)
                {
                    width = value;
                }
            }
        }
        public int Height
        {
            get { return height; }
            set
            {
                if (value >= 0)
                {
                    height = value;
                }
            }
        }
        public int LocX
        {
            get { return locX; }
            set { locX = value; }
        }
        public int LocY
        {
            get { return locY; }
            set { locY = value; }
        }

        public string LegendTextFormat
        {
            get { return legendTextFormat; }
            set { legendTextFormat = value; }
        }
        public string ChartTitle
        {
            get { return chartTitle; }
            set { chartTitle = value; }
        }
        public string ChartLabelFormat
        {
            get { return chartLabelFormat; }
            set { chartLabelFormat = value; }
        }

        public Color BeginChartColor
        {
            get { return beginChartColor; }
            set { beginChartColor = value; }
        }
        public Color EndChartColor
        {
            get { return endChartColor; }
            set { endChartColor = value; }
        }
        public BorderStyle ChartBorder
        {
            get { return chartBorder; }
            set { chartBorder = value; }
        }
        public NChart ChartN
        {
            get { return chart; }
            set { chart = value; }
        }
        public NLegend Legend
        {
            get { return legend; }
            set { legend = value; }
        }
        public List<ChartSeries> ChartNSeries
        {
            get { return chartSeries; }
            set { chartSeries = value; }
        }

        /// <summary>
        /// The getter rebuilds the step list on each read, so every call returns a new list.
        /// </summary>
        public List<string> AdjusterValues
        {
            get { return GenerateAdjustments(); }
            set { adjusterValues = value; }
        }
        public double HighestValue
        {
            get { return highestValue; }
            set { highestValue = value; }
        }
    }
}
