using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;

namespace EvbeDex.Web.Controls
{
	#region Class: BreadcrumbBar
	/// <summary>
	/// A series of links that identify the parent sections of the current location.
	/// </summary>
	public class BreadcrumbBar : WebPart
	{
		#region Protected Fields

		/// <summary>
		/// The list of breadcrumbs to display
		/// </summary>
        protected List<BreadcrumbItem> BreadcrumbList = new List<BreadcrumbItem>();
		#endregion

        #region Public Fields
        /// <summary>
        /// The url of an image that will act as a separator between navigation links. If specified this will override the SeparatorCharacter.
        /// </summary>
        public string SeparatorImageUrl = "";

        /// <summary>
        /// The character(s) that will act as a separator between navigation links.
        /// </summary>
        public string SeparatorCharacter = "&gt;";
        #endregion

		#region Protected Methods
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// View state is turned off because the breadcrumb list is rebuilt by the page on every
			// request; nothing here restores it on postback.
			EnableViewState = false;
		}
		#endregion

		#region Public Methods
		#region Method: AddBreadcrumb
        /// <summary>
        /// Add a navigation link
        /// </summary>
        /// <param name="text">The text of the link</param>
		public void AddBreadcrumb(string text)
		{
			AddBreadcrumb(text, null);
		}
		
        /// <summary>
        /// Add a navigation link
        /// </summary>
        /// <param name="text">The text of the link</param>
		/// <param name="url">The url to go to if the link is clicked</param>
		public void AddBreadcrumb(string text, string url)
		{
		    // A null url is treated as empty, so links without a target skip the app-relative
		    // rewrite. For example, "~/Mail/" becomes the virtual app path followed by "Mail/".
		    if ((url ?? "").StartsWith("~/"))
		    {
                // A bare "~/" maps to the application root itself, so that nothing is appended
                // after it.
                if (url.Length == 2)
                    url = WebPath.VirtualAppPath;
                else
                    url = WebPath.VirtualAppPath + url.Substring(2); // strip off leading ~
		    }

            BreadcrumbList.Add(new BreadcrumbItem(text, url));
		}
		#endregion

        #region Method: RedirectUp
        /// <summary>
        /// Redirect to the last page in the bar, with optional query strings appended
        /// </summary>
        /// <param name="additionalQueryStrings">List of additional query string parameters to append to the end of the url</param>
        public void RedirectUp(params string[] additionalQueryStrings)
        {
            // Redirect -- iterating backwards through the list
            string url = "";
            // Walks from the last breadcrumb back toward the first and stops at the first one with
            // a url, so trailing text-only crumbs such as the current page are skipped.
            for (int i = BreadcrumbList.Count - 1; i >= 0; i--)
            {
                url = BreadcrumbList[i].URL;
                // If no crumb has a url, the loop leaves url as the first crumb's null or empty
                // value.
                if (!string.IsNullOrEmpty(url))
                    break;
            }

            // Add all the query strings
            if (additionalQueryStrings != null && additionalQueryStrings.Length > 0)
            {
                foreach (string c in additionalQueryStrings)
                {
                    // The first parameter starts the query with "?" and later ones use "&". For
                    // example, "a.aspx" with "x=1" and "y=2" gives "a.aspx?x=1&y=2".
                    if (url.IndexOf('?') == -1)
                        url = url + "?" + c;
                    else
                        url = url + "&" + c;
                }
            }

            // Redirect ends the current response, so nothing after this call runs.
            Page.Response.Redirect(url);
        }
        #endregion
		#endregion

		#region Protected Methods
		#region Method: OnPreRender
        /// <summary>
        /// Raises the PreRender event of the System.Web.UI.Control object.
        /// </summary>
        /// <param name="e">An System.EventArgs object that contains the event data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Determine visibility for everything above to get a read on the child controls
            Visible = BreadcrumbList != null && BreadcrumbList.Count > 0;
        }
		#endregion

		#region Method: RenderChildren
        /// <summary>
        /// Renders the content of the System.Web.UI.WebControls.WebParts.GenericWebPart control to the provided System.Web.UI.HtmlTextWriter object.
        /// </summary>
        /// <param name="writer">A System.Web.UI.HtmlTextWriter object that represents the output stream to render HTML content on the client.</param>
        protected override void RenderChildren(HtmlTextWriter writer)
		{
            bool first = true;
			writer.Write("<div class='cBreadcrumb'>");
            foreach (BreadcrumbItem breadcrumb in BreadcrumbList)
			{
                // Separators go only between items, never before the first one.
                if (first)
                    first = false;
                else if (!string.IsNullOrEmpty(SeparatorImageUrl))
                {
                    // A separator image takes priority over SeparatorCharacter whenever one is
                    // set.
                    writer.Write("<span class='cBreadcrumbSeparator'><img src='{0}' align='absmiddle' /></span>", SeparatorImageUrl);
                }
                else
                {
                    writer.Write("<span class='cBreadcrumbSeparator'>{0}</span>", SeparatorCharacter);
                }

                writer.Write("<span class='cBreadcrumbItem'>");
                // Crumbs without a url render as plain text instead of a link.
                if (string.IsNullOrEmpty(breadcrumb.URL))
                {
                    // Text and url are written as they are, without HTML encoding, so callers
                    // supply markup-ready values.
                    writer.Write("{0}", breadcrumb.Text);
                }
                else
                {
                    writer.Write("<a href='{0}'>{1}</a>", breadcrumb.URL, breadcrumb.Text);
                }
                writer.Write("</span>");
			}
			writer.Write("</div>");
		}
		#endregion
		#endregion

		#region Protected Classes
		#region Class: BreadcrumbItem
        /// <summary>
        /// A bread crumb item in the navigation link list
        /// </summary>
        protected class BreadcrumbItem
		{
            /// <summary>
            /// Initializes a new instance of the BreadcrumbItem class
            /// </summary>
            /// <param name="text">Navigation link text</param>
            /// <param name="url">Navigation link url</param>
            public BreadcrumbItem(string text, string url)
			{
				Text = text;
				URL = url;
			}
	
            /// <summary>
            /// The navigation link text
            /// </summary>
            public string Text;
	
            /// <summary>
            /// The navigation link url
            /// </summary>
            public string URL;
		}
		#endregion
		#endregion
	}
	#endregion
}
