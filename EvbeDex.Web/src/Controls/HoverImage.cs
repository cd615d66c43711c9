/*
 * Renders an image inside a hyperlink whose NavigateUrl comes from this control. When ImageUrlOver
 * is set, the link's mouse events call a client changeImages function that swaps the image src
 * between the over URL and the normal URL. A startup script also preloads the over image.
 * TrackInGoogleAs adds an onclick that calls urchinTracker with that name.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace EvbeDex.Web.Controls
{
	public class HoverImage : Image
	{
		private bool _javascriptIsSet = false;

		[Category("Appearance"), DefaultValue(""), Bindable(true)]
		public string ImageUrlOver
		{
			get
			{
				return _imageUrlOver;
			}
			set
			{
				_imageUrlOver = value ?? "";
			}
		}

		[Category("Functionality"), DefaultValue(""), Bindable(true)]
		public string TrackInGoogleAs
		{
			get
			{
				return _trackInGoogleAs;
			}
			set
			{
				_trackInGoogleAs = value ?? "";
			}
		}

		[Category("Functionality"), DefaultValue(""), Bindable(true)]
		public string NavigateUrl
		{
			get
			{
				return _navigateUrl;
			}
			set
			{
				_navigateUrl = value ?? "";
				// The inner link is created along with the control, so a new URL reaches it at
				// once; OnLoad copies it again.
				if (_hl != null)
					_hl.NavigateUrl = _navigateUrl;
			}
		}

		private readonly HyperLink _hl = new HyperLink();
		private string _imageUrlOver = "";
		private string _navigateUrl = "";
		private string _trackInGoogleAs = "";

		protected override void OnLoad(EventArgs e)
		{
			_hl.NavigateUrl = _navigateUrl;
			base.OnLoad(e);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			string over = _imageUrlOver;
			string imageUrl = ImageUrl;

			// In the designer no request is read, so the "~/" prefix is left in place.
			string appPath = "~/";
			if (!this.DesignMode)
				appPath = Page.Request.ApplicationPath;
			// Adds a trailing slash so that replacing "~/" keeps a separator, for example "/app"
			// becomes "/app/" and "~/img/a.gif" becomes "/app/img/a.gif".
			if (appPath.Length == 0 || !appPath.EndsWith("/"))
				appPath += "/";
			over = over.Replace("~/", appPath);
			imageUrl = imageUrl.Replace("~/", appPath);

			if (over.Length > 0)
			{
				SetJavascript(over);

				// Mouseout restores the normal image, and the other three events show the over
				// image.
				_hl.Attributes["onmouseover"] = "changeImages('" + ClientID + "', '" + over + "'); return true;";
				_hl.Attributes["onmouseout"] = "changeImages('" + ClientID + "', '" + imageUrl + "'); return true;";
				_hl.Attributes["onmousedown"] = "changeImages('" + ClientID + "', '" + over + "'); return true;";
				_hl.Attributes["onmouseup"] = "changeImages('" + ClientID + "', '" + over + "'); return true;";
			}

			if (TrackInGoogleAs.Length > 0)
			{
				_hl.Attributes["onclick"] = "javascript:urchinTracker('" + TrackInGoogleAs + "');";
			}

			// The link tag is opened before the image is rendered and closed after it, so the
			// image is the link's content.
			_hl.RenderBeginTag(writer);

			Attributes["name"] = ClientID;
			base.Render(writer);

			_hl.RenderEndTag(writer);
		}

		private void SetJavascript(string over)
		{
			if (_javascriptIsSet)
				return;

			if (over.Length > 0)
			{
				// The key is the same for every instance of this type, so a page registers
				// changeImages and HoverImage_newImage only once. changeImages reads its arguments
				// as id/url pairs.
				Page.ClientScript.RegisterStartupScript(GetType(), "newImagesdf",
					"\r\n                    function changeImages() {\r\n                        if (document.images) {\r\n                            for (var i = 0; i < changeImages.arguments.length; i += 2) {\r\n                                document.getElementById(changeImages.arguments[i]).src = changeImages.arguments[i + 1];\r\n                            }\r\n                        }\r\n                    }\r\n                    function HoverImage_newImage(arg) {\r\n\t                if (document.images) {\r\n\t\t                rslt = new Image();\r\n\t\t                rslt.src = arg;\r\n\t\t                return rslt;\r\n\t                } }"
	              , true);
				
				// Keyed by ClientID, so each control preloads its own over image.
				Page.ClientScript.RegisterStartupScript(GetType(), "preload_" + ClientID, "  if (document.images) { HoverImage_newImage(\"" + over + "\"); }\r\n", true);
			}

			_javascriptIsSet = true;
		}
	}
}
