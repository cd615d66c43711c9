// Stand-in for the web chart control of the Nevron chart library (Nevron.Chart.WebForm), which
// no registry serves, with its legends and labels. The control holds one chart and one legend
// from the start; its ImageExporter draws them into a PNG file through ChartRenderer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web.UI.WebControls;
using Nevron.Chart;
using Nevron.GraphicsCore;

namespace Nevron.Chart
{
	public enum RenderDevice { GDI, OpenGL }
	public enum ShapeRenderingMode { Default, AntiAlias }

	public class NLabel
	{
		public string Text { get; set; } = "";
		public NTextStyle TextStyle { get; } = new NTextStyle();
		public NPointL Location { get; set; }
		/// <summary>Where the text lies from Location: BottomRight puts it below and right of the point.</summary>
		public ContentAlignment ContentAlignment { get; set; } = ContentAlignment.BottomRight;
	}

	public class NLabelCollection : List<NLabel>
	{
		public NLabel AddHeader(string text)
		{
			NLabel label = new NLabel();
			label.Text = text ?? "";
			label.TextStyle.FontStyle = new NFontStyle("Verdana", 12, FontStyle.Bold);
			label.Location = new NPointL(new NLength(50, NRelativeUnit.ParentPercentage), new NLength(2, NRelativeUnit.ParentPercentage));
			label.ContentAlignment = ContentAlignment.BottomCenter;
			Add(label);
			return label;
		}
	}

	/// <summary>The list of series entries at the right of the control, sized to its entries.</summary>
	public class NLegend
	{
		public NFillStyle FillStyle { get; set; } = new NColorFillStyle(Color.White);
		public bool UseAutomaticSize { get; set; } = true;
		public NLabel Header { get; } = new NLabel();
		public PredefinedLegendStyle Style { get; private set; }

		public void SetPredefinedLegendStyle(PredefinedLegendStyle style)
		{
			Style = style;
		}
	}
}

namespace Nevron.Chart.WebForm
{
	public class NChartSettings
	{
		RenderDevice renderDevice;

		/// <summary>The stand-in draws with GDI only; asking for OpenGL throws.</summary>
		public RenderDevice RenderDevice
		{
			get { return renderDevice; }
			set
			{
				if (value != RenderDevice.GDI)
					throw new NotSupportedException("Only the GDI render device is available.");
				renderDevice = value;
			}
		}

		public bool EnableJittering { get; set; }
		public ShapeRenderingMode ShapeRenderingMode { get; set; }
	}

	public class NBackgroundStyle
	{
		public NFillStyle FillStyle { get; set; } = new NColorFillStyle(Color.White);
		public NFrameStyle FrameStyle { get; set; } = new NStandardFrameStyle();
	}

	public class NImageExporter
	{
		readonly NChartControl control;

		internal NImageExporter(NChartControl control)
		{
			this.control = control;
		}

		public void SaveToFile(string path, NSize size, NResolution resolution, NPngImageFormat format)
		{
			using (Bitmap bitmap = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height)))
			{
				bitmap.SetResolution(resolution.Dpi, resolution.Dpi);
				using (Graphics g = Graphics.FromImage(bitmap))
					new ChartRenderer(control, g, bitmap.Width, bitmap.Height, resolution.Dpi).Draw();
				// Written through a file stream, so that the file system's path mapping applies
				// (the site names its folders with Windows separators).
				using (FileStream file = File.Create(path))
					bitmap.Save(file, ImageFormat.Png);
			}
		}
	}

	public class NChartControl : WebControl
	{
		public NChartControl()
		{
			Settings = new NChartSettings();
			BackgroundStyle = new NBackgroundStyle();
			Labels = new NLabelCollection();
			Legends = new List<NLegend> { new NLegend() };
			Charts = new List<NChart> { new NChart() };
			Charts[0].DisplayOnLegend = Legends[0];
			ImageExporter = new NImageExporter(this);
		}

		public NChartSettings Settings { get; private set; }
		public NBackgroundStyle BackgroundStyle { get; private set; }
		public NLabelCollection Labels { get; private set; }
		public List<NLegend> Legends { get; private set; }
		public List<NChart> Charts { get; private set; }
		public NImageExporter ImageExporter { get; private set; }
	}
}
