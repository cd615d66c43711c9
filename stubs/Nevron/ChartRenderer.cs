// Stand-in for the drawing engine of the Nevron chart library, which no registry serves.
// Draws an NChartControl flat with System.Drawing: background and frame, each chart's value and
// category axes, its bar, area, line and pie series with their data labels, the header labels and
// the legend.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using Nevron.GraphicsCore;

namespace Nevron.Chart.WebForm
{
	class ChartRenderer
	{
		// Colours for series and pie slices that have no fill of their own.
		static readonly Color[] Palette =
		{
			Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.Goldenrod, Color.MediumPurple,
			Color.Chocolate, Color.CadetBlue, Color.OliveDrab, Color.PaleVioletRed, Color.SlateGray
		};

		readonly NChartControl control;
		readonly Graphics g;
		readonly int width, height;
		readonly float dpi;

		public ChartRenderer(NChartControl control, Graphics g, int width, int height, float dpi)
		{
			this.control = control;
			this.g = g;
			this.width = width;
			this.height = height;
			this.dpi = dpi;
		}

		float Px(NLength length, float parent)
		{
			return length.ToPixels(parent, dpi);
		}

		public void Draw()
		{
			g.SmoothingMode = control.Settings.ShapeRenderingMode == ShapeRenderingMode.AntiAlias ? SmoothingMode.AntiAlias : SmoothingMode.Default;
			g.TextRenderingHint = TextRenderingHint.AntiAlias;
			RectangleF all = new RectangleF(0, 0, width, height);
			Fill(control.BackgroundStyle.FillStyle, all, Color.White, b => g.FillRectangle(b, all));

			foreach (NChart chart in control.Charts)
				DrawChart(chart);
			foreach (NLabel label in control.Labels)
				DrawLabel(label);
			foreach (NLegend legend in control.Legends)
				DrawLegend(legend);

			NStandardFrameStyle frame = control.BackgroundStyle.FrameStyle as NStandardFrameStyle;
			float frameWidth = frame == null ? 0 : Px(frame.InnerBorderWidth, width);
			if (frameWidth > 0)
				using (Pen pen = new Pen(Color.Gray, frameWidth))
					g.DrawRectangle(pen, frameWidth / 2, frameWidth / 2, width - frameWidth, height - frameWidth);
		}

		void Fill(NFillStyle style, RectangleF bounds, Color fallback, Action<Brush> paint)
		{
			using (Brush brush = style != null ? style.CreateBrush(bounds) : new SolidBrush(fallback))
				paint(brush);
		}

		static string FormatText(string format, double value, string label)
		{
			return (format ?? "").Replace("<value>", value.ToString("0.##", CultureInfo.CurrentCulture)).Replace("<label>", label);
		}

		void DrawChart(NChart chart)
		{
			RectangleF plot = new RectangleF(Px(chart.Location.X, width), Px(chart.Location.Y, height),
				Px(chart.Size.Width, width), Px(chart.Size.Height, height));
			if (plot.Width < 1 || plot.Height < 1 || chart.Series.Count == 0)
				return;

			List<NSeries> pies = chart.Series.Where(s => s is NPieSeries).ToList();
			if (pies.Count > 0)
			{
				foreach (NSeries pie in pies)
					DrawPie(pie, plot);
				return;
			}
			new CartesianPlot(this, chart, plot).Draw();
		}

		void DrawPie(NSeries series, RectangleF plot)
		{
			double total = series.Points.Where(p => p.Value > 0).Sum(p => p.Value);
			if (total <= 0)
				return;
			float side = Math.Min(plot.Width, plot.Height);
			RectangleF circle = new RectangleF(plot.X + (plot.Width - side) / 2, plot.Y + (plot.Height - side) / 2, side, side);
			float angle = -90;
			using (Font font = new NFontStyle("Verdana", 8).CreateFont())
			{
				for (int i = 0; i < series.Points.Count; i++)
				{
					NDataPoint point = series.Points[i];
					if (point.Value <= 0)
						continue;
					float sweep = (float)(360 * point.Value / total);
					Fill(point.FillStyle ?? series.FillStyle, circle, Palette[i % Palette.Length], b => g.FillPie(b, circle.X, circle.Y, circle.Width, circle.Height, angle, sweep));
					g.DrawPie(Pens.White, circle.X, circle.Y, circle.Width, circle.Height, angle, sweep);
					string text = FormatText(series.DataLabelStyle.Format, point.Value, point.Label);
					if (text.Length > 0)
					{
						double middle = (angle + sweep / 2) * Math.PI / 180;
						SizeF size = g.MeasureString(text, font);
						float x = circle.X + side / 2 + (float)Math.Cos(middle) * side * 0.35f;
						float y = circle.Y + side / 2 + (float)Math.Sin(middle) * side * 0.35f;
						g.DrawString(text, font, Brushes.Black, x - size.Width / 2, y - size.Height / 2);
					}
					angle += sweep;
				}
			}
		}

		void DrawLabel(NLabel label)
		{
			if (string.IsNullOrEmpty(label.Text))
				return;
			using (Font font = label.TextStyle.FontStyle.CreateFont())
			{
				SizeF size = g.MeasureString(label.Text, font);
				const float pad = 4;
				float x = Px(label.Location.X, width), y = Px(label.Location.Y, height);
				float w = size.Width + 2 * pad, h = size.Height + 2 * pad;
				switch (label.ContentAlignment)
				{
					case ContentAlignment.TopCenter: case ContentAlignment.MiddleCenter: case ContentAlignment.BottomCenter: x -= w / 2; break;
					case ContentAlignment.TopLeft: case ContentAlignment.MiddleLeft: case ContentAlignment.BottomLeft: x -= w; break;
				}
				switch (label.ContentAlignment)
				{
					case ContentAlignment.MiddleLeft: case ContentAlignment.MiddleCenter: case ContentAlignment.MiddleRight: y -= h / 2; break;
					case ContentAlignment.TopLeft: case ContentAlignment.TopCenter: case ContentAlignment.TopRight: y -= h; break;
				}
				RectangleF box = new RectangleF(x, y, w, h);
				NFillStyle backplane = label.TextStyle.BackplaneStyle.FillStyle;
				if (backplane != null)
					using (GraphicsPath path = RoundedRectangle(box, 5))
					{
						Fill(backplane, box, Color.White, b => g.FillPath(b, path));
						g.DrawPath(Pens.Gray, path);
					}
				g.DrawString(label.Text, font, Brushes.Black, x + pad, y + pad);
			}
		}

		static GraphicsPath RoundedRectangle(RectangleF r, float radius)
		{
			GraphicsPath path = new GraphicsPath();
			float d = Math.Min(2 * radius, Math.Min(r.Width, r.Height));
			path.AddArc(r.X, r.Y, d, d, 180, 90);
			path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
			path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
			path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
			path.CloseFigure();
			return path;
		}

		void DrawLegend(NLegend legend)
		{
			List<KeyValuePair<string, Color>> entries = new List<KeyValuePair<string, Color>>();
			foreach (NChart chart in control.Charts.Where(c => c.DisplayOnLegend == legend))
			{
				for (int s = 0; s < chart.Series.Count; s++)
				{
					NSeries series = chart.Series[s];
					bool pie = series is NPieSeries;
					if (series.Legend.Mode == SeriesLegendMode.DataPoints)
					{
						for (int i = 0; i < series.Points.Count; i++)
						{
							NDataPoint point = series.Points[i];
							entries.Add(new KeyValuePair<string, Color>(FormatText(series.Legend.Format, point.Value, point.Label),
								ColorOf(point.FillStyle ?? series.FillStyle, pie ? i : s)));
						}
					}
					else
					{
						NFillStyle fill = series.FillStyle ?? series.Points.Select(p => p.FillStyle).FirstOrDefault();
						entries.Add(new KeyValuePair<string, Color>(series.Name, ColorOf(fill, s)));
					}
				}
			}
			string header = legend.Header.Text ?? "";
			if (entries.Count == 0 && header.Length == 0)
				return;

			using (Font font = new NFontStyle("Verdana", 8).CreateFont())
			using (Font headerFont = new NFontStyle("Verdana", 8, FontStyle.Bold).CreateFont())
			{
				const float pad = 5, swatch = 10;
				float row = font.GetHeight(g) + 3;
				float headerHeight = header.Length > 0 ? headerFont.GetHeight(g) + 4 : 0;
				float textWidth = entries.Count == 0 ? 0 : entries.Max(e => g.MeasureString(e.Key, font).Width);
				float w = Math.Max(swatch + pad + textWidth, header.Length > 0 ? g.MeasureString(header, headerFont).Width : 0) + 2 * pad;
				float h = headerHeight + entries.Count * row + 2 * pad;
				RectangleF box = new RectangleF(width - w - pad, Math.Max(pad, (height - h) / 2), w, h);
				Fill(legend.FillStyle, box, Color.White, b => g.FillRectangle(b, box));
				g.DrawRectangle(Pens.Gray, box.X, box.Y, box.Width, box.Height);
				float y = box.Y + pad;
				if (header.Length > 0)
				{
					g.DrawString(header, headerFont, Brushes.Black, box.X + pad, y);
					y += headerHeight;
				}
				foreach (KeyValuePair<string, Color> entry in entries)
				{
					using (Brush brush = new SolidBrush(entry.Value))
						g.FillRectangle(brush, box.X + pad, y + (row - swatch) / 2, swatch, swatch);
					g.DrawRectangle(Pens.DimGray, box.X + pad, y + (row - swatch) / 2, swatch, swatch);
					g.DrawString(entry.Key, font, Brushes.Black, box.X + pad + swatch + pad, y);
					y += row;
				}
			}
		}

		static Color ColorOf(NFillStyle fill, int index)
		{
			return fill != null ? fill.MainColor : Palette[index % Palette.Length];
		}

		/// <summary>A chart with a value axis (Y) and a category axis (X) of one slot for each data point.</summary>
		class CartesianPlot
		{
			readonly ChartRenderer r;
			readonly Graphics g;
			readonly NChart chart;
			readonly RectangleF plot;
			readonly NNumericScaleConfigurator yScale;
			readonly NStandardScaleConfigurator xScale;
			readonly int slots;
			readonly List<List<List<NBarSeries>>> barLayers = new List<List<List<NBarSeries>>>();
			double min, max, baseline;
			List<double> ticks;

			public CartesianPlot(ChartRenderer r, NChart chart, RectangleF plot)
			{
				this.r = r;
				g = r.g;
				this.chart = chart;
				this.plot = plot;
				yScale = (NNumericScaleConfigurator)chart.Axis(StandardAxis.PrimaryY).ScaleConfigurator;
				xScale = chart.Axis(StandardAxis.PrimaryX).ScaleConfigurator;
				slots = Math.Max(1, chart.Series.Max(s => s.Points.Count));

				// Series mode opens a new layer, Clustered adds a column to the layer, Stacked
				// stacks onto the layer's last column.
				foreach (NBarSeries bar in chart.Series.OfType<NBarSeries>())
				{
					if (barLayers.Count == 0 || bar.MultiBarMode == MultiBarMode.Series)
						barLayers.Add(new List<List<NBarSeries>>());
					List<List<NBarSeries>> layer = barLayers[barLayers.Count - 1];
					if (layer.Count == 0 || bar.MultiBarMode != MultiBarMode.Stacked)
						layer.Add(new List<NBarSeries>());
					layer[layer.Count - 1].Add(bar);
				}
			}

			float X(int slot) { return plot.Left + (slot + 0.5f) * plot.Width / slots; }
			float Y(double value) { return plot.Bottom - (float)((value - min) / (max - min)) * plot.Height; }

			static double ValueAt(NSeries series, int slot)
			{
				return slot < series.Points.Count ? series.Points[slot].Value : 0;
			}

			void ComputeScale()
			{
				List<double> values = new List<double>();
				foreach (NSeries series in chart.Series.Where(s => !(s is NBarSeries)))
					values.AddRange(series.Points.Select(p => p.Value));
				foreach (List<List<NBarSeries>> layer in barLayers)
					foreach (List<NBarSeries> column in layer)
						for (int i = 0; i < slots; i++)
						{
							double top = 0;
							foreach (NBarSeries bar in column)
								values.Add(top += ValueAt(bar, i));
						}
				double dataMin = values.Count == 0 ? 0 : Math.Min(0, values.Min());
				double dataMax = values.Count == 0 ? 1 : values.Max();

				bool custom = yScale.MajorTickMode == MajorTickMode.Custom || yScale.MajorTickMode == MajorTickMode.CustomScaleTicks;
				if (custom && yScale.CustomMajorTicks.Count > 0)
				{
					dataMin = Math.Min(dataMin, yScale.CustomMajorTicks.Min());
					dataMax = Math.Max(dataMax, yScale.CustomMajorTicks.Max());
				}
				NRangeAxisView view = chart.Axis(StandardAxis.PrimaryY).View;
				min = view != null && view.PinBegin ? view.Range.Begin : dataMin;
				max = view != null && view.PinEnd ? view.Range.End : dataMax;
				if (max <= min)
					max = min + 1;

				if (custom && yScale.CustomMajorTicks.Count > 0)
				{
					ticks = yScale.CustomMajorTicks.Where(t => t >= min && t <= max).Distinct().OrderBy(t => t).ToList();
				}
				else
				{
					double step = NiceStep((max - min) / 5);
					if (view == null || !view.PinEnd)
						max = Math.Ceiling(max / step) * step;
					ticks = new List<double>();
					for (double t = Math.Ceiling(min / step) * step; t <= max + step / 1000; t += step)
						ticks.Add(t);
				}
				baseline = yScale.UseOrigin ? Math.Max(min, Math.Min(max, yScale.Origin)) : Math.Max(min, Math.Min(max, 0));
			}

			static double NiceStep(double rough)
			{
				if (rough <= 0)
					return 1;
				double magnitude = Math.Pow(10, Math.Floor(Math.Log10(rough)));
				double fraction = rough / magnitude;
				return (fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10) * magnitude;
			}

			public void Draw()
			{
				ComputeScale();
				DrawValueAxis();
				DrawCategoryAxis();
				for (int s = 0; s < chart.Series.Count; s++)
				{
					NSeries series = chart.Series[s];
					if (series is NAreaSeries)
						DrawArea(series, s);
					else if (series is NLineSeries)
						DrawLine(series, s);
				}
				DrawBars();
				using (Pen axis = new Pen(Color.DimGray, Math.Max(1, r.Px(xScale.RulerStyle.Height, plot.Height))))
				{
					g.DrawLine(axis, plot.Left, plot.Top, plot.Left, plot.Bottom);
					g.DrawLine(axis, plot.Left, Y(baseline), plot.Right, Y(baseline));
				}
			}

			void DrawValueAxis()
			{
				using (Font font = yScale.LabelStyle.TextStyle.FontStyle.CreateFont())
				{
					float widest = 0;
					for (int i = 0; i < ticks.Count; i++)
					{
						float y = Y(ticks[i]);
						g.DrawLine(Pens.Gainsboro, plot.Left, y, plot.Right, y);
						g.DrawLine(Pens.DimGray, plot.Left - 4, y, plot.Left, y);
						string text = ticks[i].ToString("0.##", CultureInfo.CurrentCulture);
						SizeF size = g.MeasureString(text, font);
						widest = Math.Max(widest, size.Width);
						g.DrawString(text, font, Brushes.Black, plot.Left - 6 - size.Width, y - size.Height / 2);
						if (i + 1 < ticks.Count && yScale.MinorTickCount > 0)
						{
							double minorStep = (ticks[i + 1] - ticks[i]) / (yScale.MinorTickCount + 1);
							for (int m = 1; m <= yScale.MinorTickCount; m++)
							{
								float my = Y(ticks[i] + m * minorStep);
								g.DrawLine(Pens.DimGray, plot.Left - 2, my, plot.Left, my);
							}
						}
					}
					DrawTitle(yScale.Title, new PointF(plot.Left - 10 - widest, plot.Top + plot.Height / 2), true);
				}
			}

			void DrawCategoryAxis()
			{
				float inner = r.Px(xScale.InnerMajorTickStyle.Length, plot.Height);
				float outer = r.Px(xScale.OuterMajorTickStyle.Length, plot.Height);
				bool grid = xScale.MajorGridStyle.ShownAt.Count > 0;
				List<string> labels = xScale.AutoLabels
					? chart.Series.OrderByDescending(s => s.Points.Count).First().Points.Select(p => p.Label).ToList()
					: xScale.Labels;
				float angle = xScale.LabelStyle.Angle.Angle;
				float bottom = plot.Bottom;
				using (Font font = xScale.LabelStyle.TextStyle.FontStyle.CreateFont())
				{
					float tallest = 0;
					for (int i = 0; i < slots; i++)
					{
						float x = X(i);
						if (grid)
							g.DrawLine(Pens.Gainsboro, x, plot.Top, x, plot.Bottom);
						g.DrawLine(Pens.DimGray, x, bottom - inner, x, bottom + outer);
						if (i >= labels.Count || string.IsNullOrEmpty(labels[i]))
							continue;
						SizeF size = g.MeasureString(labels[i], font);
						double radians = angle * Math.PI / 180;
						tallest = Math.Max(tallest, (float)(Math.Abs(Math.Sin(radians)) * size.Width + Math.Abs(Math.Cos(radians)) * size.Height));
						GraphicsState state = g.Save();
						g.TranslateTransform(x, bottom + outer + 2);
						if (angle == 0)
						{
							g.DrawString(labels[i], font, Brushes.Black, -size.Width / 2, 0);
						}
						else
						{
							// A label turned up ends at its tick; one turned down starts there.
							g.RotateTransform(-angle);
							g.DrawString(labels[i], font, Brushes.Black, angle > 0 ? -size.Width : 0, -size.Height / 2);
						}
						g.Restore(state);
					}
					DrawTitle(xScale.Title, new PointF(plot.Left + plot.Width / 2, bottom + outer + 4 + tallest), false);
				}
			}

			// The Y title is centred on its anchor's height, ending at its X; the X title hangs below its anchor.
			void DrawTitle(NScaleTitleStyle title, PointF anchor, bool vertical)
			{
				if (string.IsNullOrEmpty(title.Text))
					return;
				using (Font font = title.TextStyle.FontStyle.CreateFont())
				{
					SizeF size = g.MeasureString(title.Text, font);
					GraphicsState state = g.Save();
					if (vertical)
						g.TranslateTransform(Math.Max(size.Height / 2 + 2, anchor.X - size.Height / 2), anchor.Y);
					else
						g.TranslateTransform(anchor.X, anchor.Y + size.Height / 2);
					g.RotateTransform(-title.Angle.Angle);
					g.DrawString(title.Text, font, Brushes.Black, -size.Width / 2, -size.Height / 2);
					g.Restore(state);
				}
			}

			void DrawBars()
			{
				float group = plot.Width / slots * 0.7f;
				Dictionary<NSeries, int> indexOf = chart.Series.Select((s, i) => new { s, i }).ToDictionary(p => p.s, p => p.i);
				foreach (List<List<NBarSeries>> layer in barLayers)
				{
					float columnWidth = group / layer.Count;
					for (int c = 0; c < layer.Count; c++)
					{
						for (int i = 0; i < slots; i++)
						{
							double bottom = baseline;
							foreach (NBarSeries bar in layer[c])
							{
								if (i >= bar.Points.Count)
									continue;
								NDataPoint point = bar.Points[i];
								double top = bottom + point.Value;
								float x = X(i) - group / 2 + c * columnWidth;
								float y1 = Y(Math.Max(bottom, top)), y2 = Y(Math.Min(bottom, top));
								RectangleF rect = new RectangleF(x, y1, columnWidth, Math.Max(0, y2 - y1));
								r.Fill(point.FillStyle ?? bar.FillStyle, rect, Palette[indexOf[bar] % Palette.Length], b => g.FillRectangle(b, rect));
								using (Pen pen = BorderPen(bar, Color.DimGray))
									g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
								DataLabel(bar, point, x + columnWidth / 2, y1);
								bottom = top;
							}
						}
					}
				}
			}

			Pen BorderPen(NSeries series, Color fallback)
			{
				Color color = series.BorderStyle.Color.IsEmpty ? fallback : series.BorderStyle.Color;
				return new Pen(color, Math.Max(0.5f, r.Px(series.BorderStyle.Width, plot.Width)));
			}

			PointF[] Points(NSeries series)
			{
				PointF[] points = series.Points.Select((p, i) => new PointF(X(i), Y(p.Value))).ToArray();
				if (points.Length == 1)
				{
					// One value shows as a short level across its slot.
					float half = plot.Width / slots / 4;
					points = new PointF[] { new PointF(points[0].X - half, points[0].Y), new PointF(points[0].X + half, points[0].Y) };
				}
				return points;
			}

			void DrawArea(NSeries series, int index)
			{
				if (series.Points.Count == 0)
					return;
				PointF[] points = Points(series);
				float floor = Y(baseline);
				using (GraphicsPath path = new GraphicsPath())
				{
					if (series is NSmoothAreaSeries && points.Length > 2)
						path.AddCurve(points);
					else
						path.AddLines(points);
					path.AddLine(points[points.Length - 1], new PointF(points[points.Length - 1].X, floor));
					path.AddLine(new PointF(points[points.Length - 1].X, floor), new PointF(points[0].X, floor));
					path.CloseFigure();
					NFillStyle fill = series.FillStyle ?? series.Points[0].FillStyle;
					r.Fill(fill, plot, Palette[index % Palette.Length], b => g.FillPath(b, path));
					using (Pen pen = BorderPen(series, Color.DimGray))
						g.DrawPath(pen, path);
				}
				for (int i = 0; i < series.Points.Count; i++)
					DataLabel(series, series.Points[i], X(i), Y(series.Points[i].Value));
			}

			void DrawLine(NSeries series, int index)
			{
				if (series.Points.Count == 0)
					return;
				Color color = series.BorderStyle.Color.IsEmpty ? ColorOf(series.FillStyle, index) : series.BorderStyle.Color;
				PointF[] points = Points(series);
				using (Pen pen = new Pen(color, Math.Max(1, r.Px(series.BorderStyle.Width, plot.Width))))
				{
					if (series is NSmoothLineSeries && points.Length > 2)
						g.DrawCurve(pen, points);
					else
						g.DrawLines(pen, points);
				}
				for (int i = 0; i < series.Points.Count; i++)
				{
					NDataPoint point = series.Points[i];
					float x = X(i), y = Y(point.Value);
					if (series.MarkerStyle.Visible)
					{
						float w = r.Px(series.MarkerStyle.Width, plot.Width), h = r.Px(series.MarkerStyle.Height, plot.Height);
						RectangleF marker = new RectangleF(x - w / 2, y - h / 2, w, h);
						r.Fill(series.MarkerStyle.FillStyle ?? point.FillStyle, marker, color, b => g.FillEllipse(b, marker));
					}
					DataLabel(series, point, x, y);
				}
			}

			void DataLabel(NSeries series, NDataPoint point, float x, float top)
			{
				string text = FormatText(series.DataLabelStyle.Format, point.Value, point.Label);
				if (text.Length == 0)
					return;
				using (Font font = new NFontStyle("Verdana", 7).CreateFont())
				{
					SizeF size = g.MeasureString(text, font);
					float gap = r.Px(series.DataLabelStyle.ArrowLength, plot.Height);
					float y = series.DataLabelStyle.VertAlign == VertAlign.Bottom ? top + gap
						: series.DataLabelStyle.VertAlign == VertAlign.Center ? top - size.Height / 2
						: top - gap - size.Height;
					g.DrawString(text, font, Brushes.Black, x - size.Width / 2, y);
				}
			}
		}
	}
}
