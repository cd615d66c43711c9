// Stand-in for Nevron.GraphicsCore of the Nevron chart library, which no registry serves.
// Lengths, points, fonts, fill and frame styles, and the image settings that the report charts
// pass in; each style turns itself into the System.Drawing object that the renderer draws with.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Nevron
{
	public enum VertAlign { Top, Center, Bottom }
}

namespace Nevron.GraphicsCore
{
	public enum NGraphicsUnit { Point, Pixel }

	public enum NRelativeUnit { ParentPercentage }

	/// <summary>A length in points (the default), in pixels, or in percent of the parent's size.</summary>
	public struct NLength
	{
		public readonly float Value;
		readonly bool relative;
		readonly NGraphicsUnit unit;

		public NLength(float value) : this(value, NGraphicsUnit.Point) { }

		public NLength(float value, NGraphicsUnit unit)
		{
			Value = value;
			this.unit = unit;
			relative = false;
		}

		public NLength(float value, NRelativeUnit unit)
		{
			Value = value;
			this.unit = NGraphicsUnit.Point;
			relative = true;
		}

		public float ToPixels(float parentPixels, float dpi)
		{
			if (relative)
				return parentPixels * Value / 100f;
			return unit == NGraphicsUnit.Pixel ? Value : Value * dpi / 72f;
		}
	}

	public struct NPointL
	{
		public readonly NLength X, Y;

		public NPointL(NLength x, NLength y)
		{
			X = x;
			Y = y;
		}
	}

	public struct NSizeL
	{
		public readonly NLength Width, Height;

		public NSizeL(NLength width, NLength height)
		{
			Width = width;
			Height = height;
		}
	}

	public struct NSize
	{
		public readonly int Width, Height;

		public NSize(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}

	public struct NRange1DD
	{
		public readonly double Begin, End;

		public NRange1DD(double begin, double end)
		{
			Begin = begin;
			End = end;
		}
	}

	public class NResolution
	{
		public static readonly NResolution ScreenResolution = new NResolution(96);

		public readonly float Dpi;

		NResolution(float dpi)
		{
			Dpi = dpi;
		}
	}

	public class NPngImageFormat
	{
	}

	public class NFontStyle
	{
		readonly string name;
		readonly float size;
		readonly FontStyle style;

		public NFontStyle(string name, float size) : this(name, size, FontStyle.Regular) { }

		public NFontStyle(string name, float size, FontStyle style)
		{
			this.name = name;
			this.size = size;
			this.style = style;
		}

		/// <summary>A font whose family this machine lacks falls back to the generic sans serif.</summary>
		public Font CreateFont()
		{
			try
			{
				return new Font(name, size, style, GraphicsUnit.Point);
			}
			catch (ArgumentException)
			{
				return new Font(FontFamily.GenericSansSerif, size, style, GraphicsUnit.Point);
			}
		}
	}

	public abstract class NFillStyle
	{
		float transparency;

		/// <summary>0 is opaque, 100 fully transparent.</summary>
		public void SetTransparencyPercent(float percent)
		{
			transparency = Math.Max(0, Math.Min(100, percent));
		}

		protected Color Apply(Color color)
		{
			return Color.FromArgb((int)(color.A * (100 - transparency) / 100), color);
		}

		/// <summary>The colour a legend or a line draws this fill with.</summary>
		public abstract Color MainColor { get; }

		public abstract Brush CreateBrush(RectangleF bounds);
	}

	public class NColorFillStyle : NFillStyle
	{
		readonly Color color;

		public NColorFillStyle(Color color)
		{
			this.color = color;
		}

		public override Color MainColor { get { return Apply(color); } }

		public override Brush CreateBrush(RectangleF bounds)
		{
			return new SolidBrush(MainColor);
		}
	}

	public enum GradientStyle { Horizontal, Elliptic, BottomSpot }

	public enum GradientVariant { Default, Variant1 }

	/// <summary>
	/// Horizontal runs from the begin colour on the left to the end colour on the right; Elliptic
	/// spreads from the begin colour in the middle, BottomSpot from the begin colour at the bottom,
	/// out to the end colour. There is one variant of each.
	/// </summary>
	public class NGradientFillStyle : NFillStyle
	{
		readonly GradientStyle style;
		readonly Color begin, end;

		public NGradientFillStyle(GradientStyle style, GradientVariant variant, Color begin, Color end)
		{
			this.style = style;
			this.begin = begin;
			this.end = end;
		}

		public override Color MainColor { get { return Apply(begin); } }

		public override Brush CreateBrush(RectangleF bounds)
		{
			if (bounds.Width < 1 || bounds.Height < 1)
				return new SolidBrush(MainColor);
			switch (style)
			{
				case GradientStyle.Horizontal:
					return new LinearGradientBrush(Inflate(bounds), Apply(begin), Apply(end), LinearGradientMode.Horizontal);
				case GradientStyle.BottomSpot:
					return new LinearGradientBrush(Inflate(bounds), Apply(end), Apply(begin), LinearGradientMode.Vertical);
				default:
					GraphicsPath path = new GraphicsPath();
					RectangleF r = bounds;
					// An ellipse around the rectangle's corners, so the whole rectangle is painted.
					r.Inflate(r.Width * 0.21f, r.Height * 0.21f);
					path.AddEllipse(r);
					PathGradientBrush brush = new PathGradientBrush(path);
					brush.CenterColor = Apply(begin);
					brush.FocusScales = new PointF(0.5f, 0.5f);
					brush.SurroundColors = new Color[] { Apply(end) };
					return brush;
			}
		}

		// A linear brush repeats past its rectangle; a slightly larger one keeps the edges clean.
		static RectangleF Inflate(RectangleF r)
		{
			r.Inflate(1, 1);
			return r;
		}
	}

	/// <summary>An outline; an empty Color leaves the colour to the renderer.</summary>
	public class NStrokeStyle
	{
		public Color Color { get; set; }
		public NLength Width { get; set; } = new NLength(1, NGraphicsUnit.Pixel);
	}

	public abstract class NFrameStyle
	{
	}

	/// <summary>A plain frame line of InnerBorderWidth around the control.</summary>
	public class NStandardFrameStyle : NFrameStyle
	{
		public NLength InnerBorderWidth { get; set; } = new NLength(1, NGraphicsUnit.Pixel);
	}

	public enum BackplaneShape { SmoothEdgeRectangle }

	public class NBackplaneStyle
	{
		public BackplaneShape Shape { get; set; }
		public NFillStyle FillStyle { get; set; }
	}

	public class NTextStyle
	{
		public NFontStyle FontStyle { get; set; } = new NFontStyle("Verdana", 9);
		public NBackplaneStyle BackplaneStyle { get; } = new NBackplaneStyle();
	}
}
