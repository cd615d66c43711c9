using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// FlashGauge is a web control that displays a FlashGauge object
	/// </summary>
	[
	DefaultProperty("Text"),
	ToolboxData("<{0}:Flash runat=server></{0}:Flash>")
	]
	public class FlashGauge : WebControl
	{
		private string _swfFile;

		/// <summary>
		/// Path to pull the SWF from relative from the skin directory.
		/// </summary>
		[DefaultValue(""), Bindable(true), Category("Appearance")]
		public string SwfFile
		{
			get
			{
				if (_swfFile != null) return _swfFile;
				else return string.Empty;
			}

			set
			{
				_swfFile = value;
			}
		}

		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Object;
			}
		}

		/// <summary>
		/// Adds HTML attributes and styles that need to be rendered to the specified HtmlTextWriter.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter that receives the HTML attributes and styles</param>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);

			// This fixed classid selects the ActiveX player; the nested embed tag covers browsers
			// that do not use it.
			writer.AddAttribute("classid", "clsid:d27cdb6e-ae6d-11cf-96b8-444553540000");
			// The codebase scheme matches the request scheme to avoid mixed-content warnings on
			// HTTPS.
			if (Page.Request.IsSecureConnection)
			{
				writer.AddAttribute("codebase", "https://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=8,0,0,0");
			}
			else
			{
				writer.AddAttribute("codebase", "http://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=8,0,0,0");
			}

			writer.AddAttribute("id", ID);

			writer.AddAttribute("align", "middle");
		}

		/// <summary>
		/// Renders the inner contents of the control to the specified writer. This method is used primarily by control developers.
		/// </summary>
		/// <param name="output">The HtmlTextWriter object that receives the server control content.</param>
		protected override void RenderContents(HtmlTextWriter output)
		{
			output.Indent++;

			output.WriteBeginTag("param");
			output.WriteAttribute("name", "allowScriptAccess");
			output.WriteAttribute("value", "sameDomain");
			output.Write(" />");
			output.WriteLine();

			output.WriteBeginTag("param");
			output.WriteAttribute("name", "movie");
			// The movie path is the skin root, then the current theme, then Flash, then SwfFile;
			// an empty SwfFile points at the folder itself.
			output.WriteAttribute("value", WebPath.VirtualSkinPath + Page.Theme + "/Flash/" + SwfFile);
			output.Write(" />");
			output.WriteLine();

			output.WriteBeginTag("param");
			output.WriteAttribute("name", "quality");
			output.WriteAttribute("value", "high");
			output.Write(" />");
			output.WriteLine();

			output.WriteBeginTag("param");
			output.WriteAttribute("name", "bgcolor");
			output.WriteAttribute("value", "#ffffff");
			output.Write(" />");
			output.WriteLine();

			output.WriteBeginTag("param");
			output.WriteAttribute("name", "wmode");
			output.WriteAttribute("value", "opaque");
			output.Write(" />");
			output.WriteLine();

			output.WriteBeginTag("param");
			output.WriteAttribute("name", "FlashVars");
			// FlashVars passes the control ID as lcId, which must match the ID used by the
			// FlashProxy script written after the end tag.
			output.WriteAttribute("value", "lcId=" + ID);
			output.Write(" />");
			output.WriteLine();

			output.AddAttribute("src", WebPath.VirtualSkinPath + Page.Theme + "/Flash/" + SwfFile);
			output.AddAttribute("quality", "high");
			output.AddAttribute("wmode", "opaque");
			output.AddAttribute("bgcolor", "#ffffff");
			// The embed tag gets Width and Height as strings, for example "200px", because the
			// object tag's size comes only from base attributes.
			output.AddAttribute("width", Width.ToString());
			output.AddAttribute("height", Height.ToString());
			output.AddAttribute("name", ID);
			output.AddAttribute("FlashVars", "lcId=" + ID);
			output.AddAttribute("align", "middle");
			output.AddAttribute("allowScriptAccess", "sameDomain");
			output.AddAttribute("type", "application/x-shockwave-flash");
			if (Page.Request.IsSecureConnection)
			{
				output.AddAttribute("pluginspage", "https://www.macromedia.com/go/getflashplayer");
			}
			else
			{
				output.AddAttribute("pluginspage", "http://www.macromedia.com/go/getflashplayer");
			}
			output.RenderBeginTag(HtmlTextWriterTag.Embed);
			output.RenderEndTag();

			output.Indent--;
		}

		/// <summary>
		/// This method calls base.OnRenderEndTag then acts on OnRenderEndTag to enhance the functionality
		/// </summary>
		public override void RenderEndTag(HtmlTextWriter writer)
		{
			base.RenderEndTag(writer);
			// The script follows the closing object tag and defines FlashProxy and sendData_ID for
			// this gauge, so a page script must already define FlashProxy. The ID must be a valid
			// JavaScript identifier.
			writer.Write("<script type=\"text/javascript\">var flashProxy_{0} = new FlashProxy(\"{0}\", \"JavaScriptFlashGateway.swf\"); "
				+ "function sendData_{0}(str){{ flashProxy_{0}.call(\"SetDataPoint\", str); }}</script>", ID);
		}
	}
}
