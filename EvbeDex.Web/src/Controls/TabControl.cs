using System;
using System.Web;
using System.Web.UI;

namespace EvbeDex.Web.Controls
{
	public class TabControl : System.Web.UI.WebControls.WebControl
	{
		/// <summary>
		/// The "N" format gives 32 hex digits with no hyphens, a new value per instance.
		/// </summary>
		public string GUID = System.Guid.NewGuid().ToString("N");
		public string URL = "";
		public string Text = "";

		/// <summary>
		/// Generic constructor for a new tab
		/// </summary>
		/// <param name="url">URL</param>
		/// <param name="text">Text</param>
		public TabControl(string url, string text)
		{
			this.URL = url;
			this.Text = text;
		}        
	}
}
