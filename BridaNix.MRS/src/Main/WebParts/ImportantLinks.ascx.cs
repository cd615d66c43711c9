using System;
using System.Collections.Generic;
using System.Web.UI;
using EvbeDex.Common;

namespace BridaNix.MRS.Main.WebParts
{
	/// <summary>
	/// A panel for displaying important links
	/// </summary>
	public class ImportantLinks : CustomerSidePanelBase
	{
        #region Embedded Classes
        /// <summary>
		/// A simple link entry for the link panel
		/// </summary>
		protected class Link
		{
			/// <summary>
			/// The target to open in
			/// </summary>
			public string Target;

			/// <summary>
			/// The human readable title to display
			/// </summary>
			public string Title;

			/// <summary>
			/// The url to go to
			/// </summary>
			public string Url;

			/// <summary>
			/// Creates a link object
			/// </summary>
			/// <param name="title">Title to display</param>
			/// <param name="url">Web site to go to</param>
			/// <param name="target">Target to open in</param>
			public Link(string title, string url, string target)
			{
				Target = target;
				Url = url;
				Title = title;
			}
        }
        #endregion

        #region Events
        /// <summary>
		/// Sets the initial title of the panel
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			// Set before base.OnInit so the base initialization sees view state disabled and the
			// title set.
			EnableViewState = false;
			Title = BridaNix.Data.Strings.Main.WebParts.ImportantLinks.Title;
			base.OnInit(e);
		}

		/// <summary>
		/// Hides the panel
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// Visible is always cleared here, so the list below is never rendered to the page.
			Visible = false;
		}

		/// <summary>
		/// Draws the panel contents
		/// </summary>
		/// <param name="writer"></param>
		protected override void RenderChildren(HtmlTextWriter writer)
		{
			base.RenderChildren(writer);

			// Build the list
			List<Link> list = new List<Link>();
			list.Add(new Link("Community Forums", "http://www.brightwave.example/forums/", "_blank"));
			list.Add(new Link("Brightwave Blogs", "http://www.brightwave.example/blogs/", "_blank"));
			list.Add(new Link("Brightwave Web Site", "http://www.brightwave.example", "_blank"));
			list.Add(new Link("Better Whois", "http://www.betterwhois.com", "_blank"));

			// Render the list
			writer.Write("<table class='cDataTable'>");
			foreach (Link link in list)
				writer.Write("<tr><td><a href='{0}'{1}>{2}</a></td></tr>", link.Url, (link.Target.IsNullOrEmpty()) ? "" : "target='" + link.Target + "'", link.Title);
			writer.Write("</table>");
        }
        #endregion
    }
}
