using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;

namespace EvbeDex.Web.Controls
{
	public class FavIconControlDesigner : System.Web.UI.Design.ControlDesigner 
	{
		public override string GetDesignTimeHtml() 
		{
			return "";
		}
	}
	/// <summary>
	/// Puts favorite icon in HEAD sections of html
	/// </summary>
	[
	DefaultProperty("Text"),
	ToolboxData("<{0}:FavIconControl runat=\"server\" />"),
	Designer(typeof(FavIconControlDesigner))
	]
	public class FavIconControl : Label
	{
		/// <summary>
		/// View state is off because nothing is stored in it; the output depends only on the
		/// application path.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			this.EnableViewState = false;
			base.OnInit (e);
		}
		/// <summary>
		/// Render this control to the output parameter specified.
		/// </summary>
		/// <param name="output"> The HTML writer to write out to </param>
        protected override void Render(HtmlTextWriter output)
        {
			// The icon is always taken from the application root, whatever folder the page is in.
			string ico = WebPath.VirtualAppPath + "favicon.ico";
			// Two link tags are written, one with "shortcut icon" and one with "icon", so browsers
			// that look for either form find the icon. Label's own span is never rendered.
			output.Write("\r\n<link rel=\"shortcut icon\" href=\"{0}\" type=\"image/x-icon\" />\r\n" +
				"<link rel=\"icon\" href=\"{0}\" type=\"image/ico\" />\r\n", ico);
        }
	}
}
