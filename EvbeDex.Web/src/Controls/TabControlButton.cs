/*
 * Renders a close button as a span wrapping a link and an image, writing the markup directly as
 * text.
 */
using System;
using System.Web;
using System.Text;

namespace EvbeDex.Web.Controls
{
	public class TabControlButton : System.Web.UI.WebControls.WebControl
	{
		public string ImageID = "";
		public string ImageUrl = "";
		public string OnClientClickEvent = "";
		
		#region "Rendering"

		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			StringBuilder Renderer = new StringBuilder();

			// An empty or whitespace CssClass adds no class attribute; otherwise the trimmed value
			// is used.
			string cssClass = (this.CssClass.Trim() == string.Empty ? "" : " class=\"" + this.CssClass.Trim() + "\"");

			Renderer.AppendLine("<span id=\"" + this.ID + "_ControlButtonContainer\"" + cssClass + ">");
			Renderer.AppendLine("<a id=\"" + this.ID + "\" class=\"TabControlButtonAnchor\" href=\"javascript:TCButtonClick();\" onClick=\"" + this.OnClientClickEvent + "\"><span class=\"TabControlButton\">");
			// ImageUrl is a prefix with a fixed image path appended directly, so it needs its own
			// trailing slash.
			Renderer.AppendLine("<img id=\"" + ImageID + "\" src=\"" + ImageUrl + "Images/Misc/CloseBtn_Enabled.gif\" />");
			Renderer.AppendLine("</span></a></span>");

			writer.Write(Renderer.ToString());
		}
		#endregion
		
	}
}
