// Stand-in for Nevron.Chart of the Nevron chart library, which no registry serves.
// The chart, its axes, walls, projection, series, data points and legend as the report charts set
// them up; ChartRenderer draws them. The stand-in draws every chart flat: projection, walls and
// depth are kept but not drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using Nevron.GraphicsCore;

namespace Nevron.Chart
{
	public enum StandardAxis { PrimaryX, PrimaryY, Depth }
	public enum ChartWallType { Back, Floor, Left, Right }
	public enum BoundsMode { Stretch, AutoSize }
	public enum PredefinedProjection { Axonometric }
	public enum SeriesType { Bar, Area, SmoothArea, Line, SmoothLine, Pie }
	public enum MultiBarMode { Series, Clustered, Stacked }
	public enum SeriesLegendMode { DataPoints, Series, SeriesName }
	public enum PredefinedLegendStyle { Right }
	public enum PointShape { Cylinder }
	public enum ScaleLabelAngleMode { Scale, Custom }
	public enum MajorTickMode { AutoMinDelta, AutoMaxCount, Custom, CustomScaleTicks, DataLabelTicks }

	/// <summary>Ways to fit crowded axis labels; the report charts switch them all off.</summary>
	public enum LabelFitMode { }

	public class NChart
	{
		readonly Dictionary<StandardAxis, NAxis> axes = new Dictionary<StandardAxis, NAxis>();
		readonly Dictionary<ChartWallType, NChartWall> walls = new Dictionary<ChartWallType, NChartWall>();

		public NChart()
		{
			axes[StandardAxis.PrimaryX] = new NAxis(new NStandardScaleConfigurator());
			axes[StandardAxis.PrimaryY] = new NAxis(new NNumericScaleConfigurator());
			axes[StandardAxis.Depth] = new NAxis(new NStandardScaleConfigurator());
			foreach (ChartWallType type in Enum.GetValues(typeof(ChartWallType)))
				walls[type] = new NChartWall();
			Series = new NSeriesCollection(this);
			Projection = new NProjection();
			Location = new NPointL(new NLength(10, NRelativeUnit.ParentPercentage), new NLength(10, NRelativeUnit.ParentPercentage));
			Size = new NSizeL(new NLength(70, NRelativeUnit.ParentPercentage), new NLength(75, NRelativeUnit.ParentPercentage));
		}

		public NAxis Axis(StandardAxis axis) { return axes[axis]; }
		public NChartWall Wall(ChartWallType wall) { return walls[wall]; }

		public NSeriesCollection Series { get; private set; }
		public NProjection Projection { get; private set; }
		public BoundsMode BoundsMode { get; set; }
		public NPointL Location { get; set; }
		public NSizeL Size { get; set; }
		public float Depth { get; set; }

		/// <summary>The legend that lists this chart's series; the control sets its first legend.</summary>
		public NLegend DisplayOnLegend { get; set; }
	}

	public class NChartWall
	{
		public float Width { get; set; }
	}

	public class NProjection
	{
		public float Elevation { get; set; }
		public float Rotation { get; set; }

		public void SetPredefinedProjection(PredefinedProjection projection)
		{
		}
	}

	public class NAxis
	{
		public NAxis(NStandardScaleConfigurator scaleConfigurator)
		{
			ScaleConfigurator = scaleConfigurator;
			Visible = true;
		}

		public bool Visible { get; set; }
		public NRangeAxisView View { get; set; }
		public NStandardScaleConfigurator ScaleConfigurator { get; private set; }
	}

	/// <summary>
	/// Pins the begin and/or the end of the axis to the given range; an end that is not pinned
	/// follows the data.
	/// </summary>
	public class NRangeAxisView
	{
		public NRangeAxisView(NRange1DD range, bool pinBegin, bool pinEnd)
		{
			Range = range;
			PinBegin = pinBegin;
			PinEnd = pinEnd;
		}

		public NRange1DD Range { get; private set; }
		public bool PinBegin { get; private set; }
		public bool PinEnd { get; private set; }
	}

	public struct NScaleLabelAngle
	{
		public readonly ScaleLabelAngleMode Mode;
		/// <summary>Degrees, counter-clockwise from the horizontal.</summary>
		public readonly float Angle;

		public NScaleLabelAngle(ScaleLabelAngleMode mode, float angle)
		{
			Mode = mode;
			Angle = angle;
		}
	}

	public class NScaleLabelStyle
	{
		public NScaleLabelAngle Angle { get; set; }
		public NTextStyle TextStyle { get; set; } = new NTextStyle();
	}

	public class NScaleTitleStyle : NScaleLabelStyle
	{
		public string Text { get; set; } = "";
	}

	public class NScaleGridStyle
	{
		internal readonly HashSet<ChartWallType> ShownAt = new HashSet<ChartWallType>();

		public void SetShowAtWall(ChartWallType wall, bool show)
		{
			if (show)
				ShownAt.Add(wall);
			else
				ShownAt.Remove(wall);
		}
	}

	public class NScaleTickStyle
	{
		public NLength Length { get; set; } = new NLength(4, NGraphicsUnit.Pixel);
	}

	public class NScaleRulerStyle
	{
		public NLength Height { get; set; } = new NLength(1, NGraphicsUnit.Pixel);
	}

	/// <summary>
	/// The scale of an axis. On the X axis it holds one slot for each data point; the labels are
	/// the given Labels when AutoLabels is off, else the data points' names.
	/// </summary>
	public class NStandardScaleConfigurator
	{
		public NScaleTitleStyle Title { get; } = new NScaleTitleStyle();
		public NScaleLabelStyle LabelStyle { get; } = new NScaleLabelStyle();
		public MajorTickMode MajorTickMode { get; set; }
		public int MinorTickCount { get; set; }
		public LabelFitMode[] LabelFitModes { get; set; } = new LabelFitMode[0];
		public NScaleGridStyle MajorGridStyle { get; } = new NScaleGridStyle();
		public NScaleTickStyle InnerMajorTickStyle { get; } = new NScaleTickStyle();
		public NScaleTickStyle OuterMajorTickStyle { get; } = new NScaleTickStyle();
		public NScaleRulerStyle RulerStyle { get; } = new NScaleRulerStyle();
		public bool AutoLabels { get; set; } = true;
		public List<string> Labels { get; } = new List<string>();
	}

	/// <summary>The value scale. Custom tick modes take CustomMajorTicks; bars and areas rise from Origin when UseOrigin is on.</summary>
	public class NNumericScaleConfigurator : NStandardScaleConfigurator
	{
		public List<double> CustomMajorTicks { get; } = new List<double>();
		public bool UseOrigin { get; set; }
		public double Origin { get; set; }
	}
}
