// Stand-in for the series classes of the Nevron chart library (Nevron.Chart), which no registry
// serves. A series holds its data points and the styles that ChartRenderer draws them with.
using System;
using System.Collections.Generic;
using Nevron.GraphicsCore;

namespace Nevron.Chart
{
	public class NDataPoint
	{
		public NDataPoint(double value, string label) : this(value, label, null) { }

		public NDataPoint(double value, string label, NFillStyle fillStyle)
		{
			Value = value;
			Label = label ?? "";
			FillStyle = fillStyle;
		}

		public double Value { get; private set; }
		public string Label { get; private set; }
		public NFillStyle FillStyle { get; private set; }
	}

	/// <summary>Text above each data point; "&lt;value&gt;" and "&lt;label&gt;" in Format stand for the point's. An empty Format draws none.</summary>
	public class NDataLabelStyle
	{
		public VertAlign VertAlign { get; set; }
		public NLength ArrowLength { get; set; }
		public string Format { get; set; } = "";
	}

	/// <summary>One legend entry for each data point, formatted by Format, or one for the series, with its name.</summary>
	public class NSeriesLegend
	{
		public SeriesLegendMode Mode { get; set; } = SeriesLegendMode.Series;
		public string Format { get; set; } = "<label>";
	}

	public class NMarkerStyle
	{
		public bool Visible { get; set; }
		public PointShape PointShape { get; set; }
		public NFillStyle FillStyle { get; set; }
		public NLength Width { get; set; } = new NLength(4);
		public NLength Height { get; set; } = new NLength(4);
	}

	public abstract class NSeries
	{
		internal readonly List<NDataPoint> Points = new List<NDataPoint>();

		public NChart Chart { get; internal set; }
		public string Name { get; set; } = "";
		public NDataLabelStyle DataLabelStyle { get; } = new NDataLabelStyle();
		public NSeriesLegend Legend { get; } = new NSeriesLegend();
		/// <summary>Null leaves the colour to the renderer's palette.</summary>
		public NFillStyle FillStyle { get; set; }
		public NStrokeStyle BorderStyle { get; } = new NStrokeStyle();
		public NMarkerStyle MarkerStyle { get; } = new NMarkerStyle();

		public void AddDataPoint(NDataPoint point)
		{
			Points.Add(point);
		}

		public int GetDataPointCount()
		{
			return Points.Count;
		}

		public void ClearDataPoints()
		{
			Points.Clear();
		}
	}

	/// <summary>
	/// Series mode gives the series a layer of its own, drawn over the layers before it;
	/// Clustered puts it beside the previous series in each slot; Stacked on top of it.
	/// </summary>
	public class NBarSeries : NSeries
	{
		public MultiBarMode MultiBarMode { get; set; }
		public float DepthPercent { get; set; }
	}

	public class NAreaSeries : NSeries
	{
		public float DepthPercent { get; set; }
	}

	public class NSmoothAreaSeries : NAreaSeries
	{
	}

	public class NLineSeries : NSeries
	{
	}

	public class NSmoothLineSeries : NLineSeries
	{
	}

	/// <summary>One slice for each data point, in the chart's plot area.</summary>
	public class NPieSeries : NSeries
	{
	}

	public class NSeriesCollection : List<NSeries>
	{
		readonly NChart chart;

		internal NSeriesCollection(NChart chart)
		{
			this.chart = chart;
		}

		public NSeries Add(SeriesType type)
		{
			NSeries series;
			switch (type)
			{
				case SeriesType.Bar: series = new NBarSeries(); break;
				case SeriesType.Area: series = new NAreaSeries(); break;
				case SeriesType.SmoothArea: series = new NSmoothAreaSeries(); break;
				case SeriesType.Line: series = new NLineSeries(); break;
				case SeriesType.SmoothLine: series = new NSmoothLineSeries(); break;
				case SeriesType.Pie: series = new NPieSeries(); break;
				default: throw new ArgumentOutOfRangeException("type");
			}
			series.Chart = chart;
			Add(series);
			return series;
		}
	}
}
