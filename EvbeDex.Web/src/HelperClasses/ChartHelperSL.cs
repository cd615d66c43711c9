/*
 * Builds a Visifire Silverlight chart as client script. Callers set the public options, optionally
 * call SetXAxisValues, and add one or more series. They then emit ToString's placeholder div into
 * the page and Render's script, which creates a Visifire object sized from ChartSize and feeds it
 * the XML from CombineLines. Series methods append DataSeries and DataPoint lines to a private
 * list, and CombineLines wraps them in chart, legend, title and axis elements only at output time,
 * so options may change any time before rendering. Each constructor registers the Visifire script
 * include, taken from the static JsPath, on the page.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Text;
using System.Web.UI;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using EvbeDex.Web.HttpHandlers;

namespace EvbeDex.Web.HelperClasses
{
	/// <summary>
	/// Chart helper class for using silverlight
	/// </summary>
	public class ChartHelperSL : IDisposable
	{
		#region Properties

		/// <summary>
		/// Pixel size passed to the Visifire constructor and written as the chart Width; starts
		/// from StandardSize unless the four-argument constructor supplies a size.
		/// </summary>
		public System.Drawing.Size ChartSize;
		/// <summary>
		/// Suffix shared by the placeholder div id VChartCtrl{id} and the script variable
		/// vChart{id}. Two charts on one page need different ids, or the second chart's variable
		/// and div clash with the first's.
		/// </summary>
		public int id;
		/// <summary>
		/// Written to the chart's View3D attribute.
		/// </summary>
		public bool threeD;
		/// <summary>
		/// When true, CombineLines adds a secondary Y axis, which series added with
		/// AddLineSeriesWithMarkersSecondaryYAxis refer to.
		/// </summary>
		public bool EnableSecondaryYAxis;

        public bool EnableAnimation { get; set; }
        

		#endregion

		#region Private Variables
		/// <summary>
		/// Series markup in the order it was added: an opening DataSeries line, one DataPoint line
		/// per data item, then a closing line.
		/// </summary>
		private readonly List<string> Lines = new List<string>();
		/// <summary>
		/// Labels from SetXAxisValues, matched by position to the data points of the first series
		/// only.
		/// </summary>
		private readonly List<string> XAxisLabels = new List<string>();

		public bool DockLegendInside = true;
		public bool EnableLegend = true;
		public int Interval = 1;
		public int ItemsToShow = int.MaxValue;
		public string Title = "";
		public bool Visible = true;
        public string XAxisTitle = string.Empty;
        public string YAxisPrefix = string.Empty;
        public string YAxisTitle = string.Empty;
        public string YAxis2Prefix = string.Empty;
        public string YAxis2Title = string.Empty;
		/// <summary>
		/// Number of series added so far; AddBarSeriesBase uses it to put axis labels on the first
		/// series alone.
		/// </summary>
		int SeriesCount = 0;
		#endregion

		#region Computed properties

		/// <summary>
		/// CSS visibility value for the placeholder div, driven by Visible.
		/// </summary>
		private string visible
		{
			get
			{
				if (Visible)
					return "Visible";
				else
					return "hidden";
			}
		}

		/// <summary>
		/// Shared by every instance; it must hold the script path before any constructor runs,
		/// because the constructors register it.
		/// </summary>
		static string _jsPath;
		public static string JsPath { get { return _jsPath; } set { _jsPath = value; } }

		/// <summary>
		/// Gets or sets the standard size of the chart control
		/// </summary>
		/// <value>The size</value>
		/// <remarks>
		/// This standard chart size is stored in the session.  Thus, it is 
		/// one information for each session of the server.  That means that two users 
		/// logged in normally to a server will have different sizes.
		/// </remarks>
		public System.Drawing.Size StandardSize
		{
			// Reads the per-session size and defaults to 700 by 270 pixels when the session has
			// none. The constructors read it, so they need a current HttpContext with session
			// state.
			get
			{
				if (System.Web.HttpContext.Current.Session["ChartSize"] == null)
				{
					return new System.Drawing.Size(700, 270);
				}

				return (System.Drawing.Size)System.Web.HttpContext.Current.Session["ChartSize"];
			}
			set
			{
				System.Web.HttpContext.Current.Session["ChartSize"] = value;
			}
		}
		#endregion

		#region Constructors

		public ChartHelperSL(System.Web.UI.Page p)
		{
			ChartSize = this.StandardSize;
			RegisterScript(p);
		}

		public ChartHelperSL(System.Web.UI.Page p, int id)
		{
			this.id = id;
			ChartSize = this.StandardSize;
			RegisterScript(p);
		}

		public ChartHelperSL(System.Web.UI.Page p, int id, bool ThreeD)
			: this(p, id)
		{
			this.id = id;
			this.threeD = ThreeD;
			ChartSize = this.StandardSize;
			RegisterScript(p);
		}

		public ChartHelperSL(System.Web.UI.Page p, System.Drawing.Size size, int id, bool ThreeD)
			: this(p, id)
		{
			this.id = id;
			this.threeD = ThreeD;
			ChartSize = size;
			RegisterScript(p);
		}
		#endregion

		#region Dispose

		/// <summary>
		/// Clears only the collected series lines; axis labels, options and the series count stay.
		/// </summary>
		public void Dispose()
		{
			this.Lines.Clear();
		}

		#endregion

		public string CombineLines()
		{
			StringBuilder sb = new StringBuilder();

			// Works on a copy, so the header elements are inserted fresh on each call and Lines
			// keeps only series markup; calling CombineLines twice gives the same text.
			List<string> ModifiedLines = new List<string>(Lines);

			// Boolean options such as View3D and AnimationEnabled are written in bool's string
			// form, True or False.
			ModifiedLines.Insert(0, string.Format(@"<vc:Chart  xmlns:vc=""clr-namespace:Visifire.Charts;assembly=Visifire.Charts"" Width=""{0}"" ZIndex=""1"" BorderThickness=""0"" ImageStretch=""Fill"" AnimationType=""Type5""  Theme=""Theme1"" View3D=""{3}"" UniqueColors=""True"" Watermark=""False"" AnimationEnabled=""{4}"">", ChartSize.Width, ChartSize.Height, ChartSize.Width, threeD, EnableAnimation));
            ModifiedLines.Insert(1, @"<vc:Legend ZIndex=""10"" Title="""" BorderThickness=""0"" Padding=""2"" Enabled=""" + EnableLegend + @""" AlignmentX=""Right"" AlignmentY=""Top"" DockInsidePlotArea=""" + DockLegendInside + @""" FontSize=""10"" FontColor=""#333333"" FontFamily=""Arial"" FontStyle=""Normal"" />");
			ModifiedLines.Insert(2, @"<vc:Title BorderThickness=""0"" Text=""" + Title + @"""/>");
			ModifiedLines.Insert(3, @"<vc:AxisX Interval=""" + Interval + @""" BorderThickness=""0"" Title=""" + XAxisTitle + @""" >");
			ModifiedLines.Insert(4, @"<vc:AxisLabels FontSize=""10"" FontColor=""#333333"" Enabled=""True"" FontFamily=""Arial"" FontStyle=""Normal"" FontWeight=""Normal""/></vc:AxisX>");
			ModifiedLines.Insert(5, @"<vc:AxisY BorderThickness=""0"" Title=""" + YAxisTitle + @""" Prefix=""" + YAxisPrefix + @""" >");
			ModifiedLines.Insert(6, @"<vc:AxisLabels FontSize=""10"" FontColor=""#333333"" Enabled=""True"" FontFamily=""Arial"" FontStyle=""Normal"" FontWeight=""Normal""/></vc:AxisY>");

			// Inserting at 5 and 6 pushes the primary AxisY pair to positions 7 and 8. The
			// secondary axis element therefore follows the AxisX pair and comes before the primary
			// one in the XML.
			if (EnableSecondaryYAxis)
			{
				ModifiedLines.Insert(5, @"<vc:AxisY AxisType=""Secondary"" BorderThickness=""0"" Title=""" + YAxis2Title + @""" Prefix=""" + YAxis2Prefix + @""" >");
				ModifiedLines.Insert(6, @"<vc:AxisLabels FontSize=""10"" FontColor=""#333333"" Enabled=""True"" FontFamily=""Arial"" FontStyle=""Normal"" FontWeight=""Normal""/></vc:AxisY>");
			}

			ModifiedLines.Add("</vc:Chart>");

			// Turns the list into one JavaScript expression: each line has its double quotes
			// backslash-escaped, is wrapped in quotes, and is joined to the next with a plus and a
			// line break. For example, the lines <a/> and <b c="1"/> become "<a/>"+ followed by
			// "<b c=\"1\"/>" on the next line.
			foreach (string s in ModifiedLines)
			{
				if (sb.Length > 0)
					sb.Append("+\r\n");
				sb.Append("\"" + s.Replace("\"", "\\\"") + "\"");
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns the chart
		/// </summary>
		/// <returns>String</returns>
		public override string ToString()
		{
			// A hidden chart also gets zero width and height, so the placeholder takes no space.
			string vis = "";
			if (Visible == false)
				vis = "width:0px; height:0px;";
			return "<div id='VChartCtrl" + this.id + "' style='isWindowless: true; visibility:" + visible + "; " + vis + "'></div>";
		}

		/// <summary>
		/// Definition plus execution as one script. The render call looks up the div written by
		/// ToString by its id, so that div must be in the page.
		/// </summary>
		public string Render()
		{
			return RenderDefinition() + RenderExecution();
		}
		public string RenderDefinition()
		{
			// Creates the Visifire object with the handler URL and chart size, then passes the
			// combined XML expression from CombineLines as its data.
			return " var vChart" + id + " = new Visifire('" + VisifireMimeHandler.GetHandlerURL() + "'," + ChartSize.Width + "," + ChartSize.Height + ");\r\n" +
				" vChart" + id + ".setDataXml(\r\n" + CombineLines() + ");\r\n";
		}

		public string RenderExecution()
		{
			return "vChart" + id + ".render('VChartCtrl" + id + "');";
		}

		/// <summary>
		/// Static, so it can be called without a chart. It registers under the key Visifire for the
		/// page type, so several charts on one page share one include.
		/// </summary>
		public static void RegisterScript(System.Web.UI.Page p)
		{
			ScriptManager.RegisterClientScriptInclude(p, p.GetType(), "Visifire", JsPath);
		}

		/// <summary>
		/// Applies the "XAxisLabels" of each DataPoint with AxisLabel
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="labelField">Label field selector</param>
		public void SetXAxisValues<T>(IEnumerable<T> dt, EvbeDexFunc<T, string> labelField)
		{
			// Appends to any earlier labels. Call it before adding the first series, because
			// labels are read only while that series is written.
			foreach (T t in dt)
			{
				XAxisLabels.Add(labelField(t));
			}
		}

		/// <summary>
		/// Every series method writes the opening DataSeries element with double quotes in the name
		/// backslash-escaped, leaves the data points to AddBarSeriesBase, then closes the element.
		/// </summary>
		public void AddStackedBar100PercentSeries<T>(IEnumerable<T> dt, string name, EvbeDexFunc<T, double> yField)
		{
			Lines.Add(@"<vc:DataSeries Name=""" + name.Replace("\"", "\\\"") + @""" RenderAs=""StackedBar100"" Href=""http://www.chartvendor.example"">");
			AddBarSeriesBase(dt, name, yField);
			Lines.Add(@"</vc:DataSeries>");
		}

		public void AddBarSeriesStacked<T>(IEnumerable<T> dt, string name, EvbeDexFunc<T, double> yField)
		{
			Lines.Add(@"<vc:DataSeries Name=""" + name.Replace("\"", "\\\"") + @""" RenderAs=""StackedColumn"" Href=""http://www.chartvendor.example"">");
			AddBarSeriesBase(dt, name, yField);
			Lines.Add(@"</vc:DataSeries>");
		}

		public void AddBarSeries<T>(IEnumerable<T> dt, string name, EvbeDexFunc<T, double> yField)
		{
			Lines.Add(@"<vc:DataSeries BorderThickness=""0"" Name=""" + name.Replace("\"", "\\\"") + @""" RenderAs=""Column"">");
			AddBarSeriesBase(dt, name, yField);
			Lines.Add(@"</vc:DataSeries>");
		}

		public void AddPie<T>(IEnumerable<T> dt, string name, EvbeDexFunc<T, double> yField)
		{
			Lines.Add(@"<vc:DataSeries BorderThickness=""0"" ZIndex=""0"" StartAngle=""0"" LabelEnabled=""False"" LabelText=""#AxisLabel"" ShadowEnabled=""True"" Opacity=""0.9"" Bevel=""True"" Name=""" + name.Replace("\"", "\\\"") + @""" RenderAs=""Pie"">");
			AddBarSeriesBase(dt, name, yField);
			Lines.Add(@"</vc:DataSeries>");

			// A pie also turns the legend on and moves it outside the plot area; these settings
			// apply to the whole chart, not just this series.
			EnableLegend = true;
			DockLegendInside = false;
		}

		public void AddDoughnut<T>(IEnumerable<T> dt, string name, EvbeDexFunc<T, double> yField)
		{
			Lines.Add(@"<vc:DataSeries Name=""" + name.Replace("\"", "\\\"") + @""" LabelText=""#AxisLabel"" RenderAs=""Doughnut"">");
			AddBarSeriesBase(dt, name, yField);
			Lines.Add(@"</vc:DataSeries>");

			// Turns the legend off for the whole chart.
			EnableLegend = false;
		}

		public void AddLineSeriesNoMarkers<T>(IEnumerable<T> dt, string name, EvbeDexFunc<T, double> yField)
		{
            Lines.Add(@"<vc:DataSeries Name=""" + name.Replace("\"", "\\\"") + @""" RenderAs=""Line"" LineThickness=""2"" MarkerEnabled=""False"" >");
            AddBarSeriesBase(dt, name, yField);
            Lines.Add(@"</vc:DataSeries>");
		}

        public void AddLineSeries<T>(IEnumerable<T> dt, string name, EvbeDexFunc<T, double> yField)
        {
            Lines.Add(@"<vc:DataSeries Name=""" + name.Replace("\"", "\\\"") + @""" RenderAs=""Line"" LineThickness=""2"" MarkerScale="".3"" >");
            AddBarSeriesBase(dt, name, yField);
            Lines.Add(@"</vc:DataSeries>");
        }

		public void AddLineSeriesWithMarkers<T>(IEnumerable<T> dt, string name, EvbeDexFunc<T, double> yField)
		{
			Lines.Add(@"<vc:DataSeries Name=""" + name.Replace("\"", "\\\"") + @""" RenderAs=""Line"" LineThickness=""2"" MarkerScale=""1"" >");
			AddBarSeriesBase(dt, name, yField);
			Lines.Add(@"</vc:DataSeries>");
		}

		public void AddLineSeriesWithMarkersSecondaryYAxis<T>(IEnumerable<T> dt, string name, EvbeDexFunc<T, double> yField)
		{
			Lines.Add(@"<vc:DataSeries Name=""" + name.Replace("\"", "\\\"") + @""" RenderAs=""Line"" LineThickness=""2"" MarkerScale=""1"" AxisYType=""Secondary"" >");
			AddBarSeriesBase(dt, name, yField);
			Lines.Add(@"</vc:DataSeries>");
		}

        public void AddAreaSeries<T>(IEnumerable<T> dt, string name, EvbeDexFunc<T, double> yField)
        {
            Lines.Add(@"<vc:DataSeries Name=""" + name.Replace("\"", "\\\"") + @""" RenderAs=""Area"">");
            AddBarSeriesBase(dt, name, yField);
            Lines.Add(@"</vc:DataSeries>");
        }

		/// <summary>
		/// Reads the sequence once and writes one DataPoint per item, taking the value from yField.
		/// An empty sequence leaves an empty series that still counts toward SeriesCount.
		/// </summary>
		private void AddBarSeriesBase<T>(IEnumerable<T> dt, string name, EvbeDexFunc<T, double> yField)
		{
			SeriesCount++;

			int i = 0;

			foreach (T dr in dt)
			{
				// Labels go only on the first series, and only while labels remain. With three
				// labels and five items, items 0 to 2 get an AxisLabel and items 3 and 4 get a
				// bare YValue; every later series gets bare points.
				if (SeriesCount == 1 && XAxisLabels.Count > i)
				{
					Lines.Add(@"<vc:DataPoint AxisLabel=""" + XAxisLabels[i] + @""" YValue=""" + yField(dr) + @"""/>");
				}
				else
				{
					Lines.Add(@"<vc:DataPoint YValue=""" + yField(dr) + @"""/>");
				}
				i++;
			}
		}

		#region StandardSize

		/// <summary>
		/// Returns the application root path, guaranteed with ending "/"
		/// </summary>
		static string VR
		{
			get
			{
				string _vr = System.Web.HttpContext.Current.Request.ApplicationPath;
				if (!_vr.EndsWith("/"))
				{
					_vr = _vr + "/";
				}

				return _vr;
			}
		}

		#endregion
	}
}
