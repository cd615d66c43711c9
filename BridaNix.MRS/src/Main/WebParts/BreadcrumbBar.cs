using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Indexing;
using BridaNix.HelperClasses.Languages;
using BridaNix.HelperClasses.Reporting;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Tracking;

using EvbeDex.Web;

namespace BridaNix.MRS.Main.WebParts
{
    /// <summary>
    ///Provides a simple, reusable user interface that can be used to 
    ///show where a user is located within the portal
    /// </summary>
    public class BreadcrumbBar : WebPart
	{

		/// <summary>
		/// Mono's WebPart leaves Direction unimplemented (it throws when the part's tag is
		/// written); the part keeps the page's direction.
		/// </summary>
		public override ContentDirection Direction { get { return ContentDirection.NotSet; } set { } }

		#region Properties
		/// <summary>
		/// Gets or sets the image used for the breadcrumb separator
		/// </summary>
		public string SeparatorImageUrl = "";
		/// <summary>
		/// Gets or sets the character to be used for the breadcrumb 
		/// separator if the SeperatorImageUrl property is not set.
		/// (Default is &gt;)
		/// </summary>
		public string SeparatorCharacter = "&gt;";

		/// <summary>
		/// Collection of framework navigation data
		/// </summary>
		protected List<BreadcrumbItem> BreadcrumbList = new List<BreadcrumbItem>();
		public bool NewMode = false;
		#endregion

		#region Events
		/// <summary>
		/// Sets up the environment for the object in the event of someone “new”ing this panel
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// View state is off, so breadcrumbs must be added again on every request.
			EnableViewState = false;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Adds another breadcrumb item to the collection of 
		/// the breadcrumb bar
		/// </summary>
		/// <param name="text">The text to be shown on the breadcrumb</param>
		public void AddBreadcrumb(string text)
		{
			AddBreadcrumb(text, null);
		}
		/// <summary>
		/// Adds another breadcrumb item to the collection of 
		/// the breadcrumb bar
		/// </summary>
		/// <param name="text">The text to be shown on the breadcrumb</param>
		/// <param name="url">The URL to be associated with the breadcrumb</param>
		public void AddBreadcrumb(string text, string url)
		{
			// A null url is treated as empty here, so an item with no link is kept and later
			// rendered as plain or selected text.
			if ((url ?? "").StartsWith("~/"))
			{
				// "~/" alone maps to the application root; otherwise the prefix is swapped, e.g.
				// "~/kb/list" becomes VirtualAppPath + "kb/list".
				if (url.Length == 2)
					url = WebPath.VirtualAppPath;
				else
					url = WebPath.VirtualAppPath + url.Substring(2);
			}
			BreadcrumbList.Add(new BreadcrumbItem(text, url));
		}
		///<summary>
		/// Redirects to the URL associated with the first breadcrumb that 
		/// has a URL
		///</summary>
		public void RedirectUp(params string[] additionalQueryStrings)
		{
			string uri = "";
			// Walks from the last item back, so it finds the nearest ancestor with a link. If none
			// has a URL, uri ends up as that item's null or empty value.
			for (int i = BreadcrumbList.Count - 1; i >= 0; i--)
			{
				uri = BreadcrumbList[i].URL;
				if (!string.IsNullOrEmpty(uri))
					break;
			}
			if (additionalQueryStrings != null && additionalQueryStrings.Length > 0)
			{
				foreach (string s in additionalQueryStrings)
				{
					// The first extra pair opens the query with '?', later ones join with '&',
					// e.g. "list" plus "a=1","b=2" gives "list?a=1&b=2".
					if (uri.IndexOf('?') == -1)
						uri = uri + '?' + s;
					else
						uri = uri + '&' + s;
				}
			}
			Page.Response.Redirect(uri);
		}
		#endregion

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

		}
		/// <summary>
		/// Builds the bar based on the collection of menu 
		/// items.
		/// </summary>
		/// <param name="writer">HTML Rendering object</param>
		protected override void RenderChildren(HtmlTextWriter writer)
		{
		    bool first = true;
            if (NewMode)
            {
                // Item text and URLs are written without encoding, so callers must pass values
                // that are already HTML-safe.
                writer.Write("<div class='breadcrumb'><ul class='breadcrumb'>");
                foreach (BreadcrumbItem bi in BreadcrumbList)
                {
                    // Separators go only between items, never before the first one.
                    if (!first)
                        writer.Write("<li>{0}</li>", SeparatorCharacter);
                    else
                        first = false;
                    writer.Write("<li>");
                    // An item without a URL is shown as the selected, current location.
                    if (string.IsNullOrEmpty(bi.URL))
                    {
                        writer.Write("<span class='selected'>{0}</span>", bi.Text);
                    }
                    else
                    {
                        writer.Write("<a href='{0}'>{1}</a>", bi.URL, bi.Text);
                    }
                    writer.Write("</li>");
                }
                writer.Write("</ul></div>");
            }
            else
            {
                writer.Write("<div class='cBreadcrumb'>");
                foreach (BreadcrumbItem bi in BreadcrumbList)
                {
                    if (!first)
                    {
                        // Write out the separator
                        if (!string.IsNullOrEmpty(SeparatorImageUrl))
                            writer.Write("<span class='cBreadcrumbSeparator'><img src='{0}' align='absmiddle' /></span>", SeparatorImageUrl);
                        else
                            writer.Write("<span class='cBreadcrumbSeparator'>{0}</span>", SeparatorCharacter);
                    }
                    else
                        first = false;
                    // Write out the item
                    writer.Write("<span class='cBreadcrumbItem'>");
                    if (string.IsNullOrEmpty(bi.URL))
                        writer.Write(bi.Text);
                    else
                        writer.Write("<a href='{0}'>{1}</a>", bi.URL, bi.Text);
                    writer.Write("</span>");
                }
                writer.Write("</div>");
            }

		}

		/// <summary>
		/// Wrapper class for storing a breadcrumb item
		/// </summary>
		protected class BreadcrumbItem
		{
		    public string Text, URL;
			
		    public BreadcrumbItem(string text, string url)
		    {
		        Text = text;
		        URL = url;
		    }
		}
	}

}
