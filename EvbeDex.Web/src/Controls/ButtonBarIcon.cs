/*
 * Renders a clickable button-bar entry as themed HTML and turns its client-side click into a
 * server Click event. At render time it derives a lookup key from the page's class and its own ID
 * unless one is set. It reads button definitions from an XML file under App_Data and then from the
 * current theme's folder, with each later source overriding the earlier one and explicit property
 * values overriding both. Parsed XML is kept in the ASP.NET cache per theme and reloaded when the
 * file changes. The anchor either navigates, runs given script or posts back, in which case
 * ASP.NET calls RaisePostBackEvent.
 */
namespace EvbeDex.Web.Controls
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Security.Principal;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using EvbeDex.Common;
    using System.Xml;
    using System.IO;

	[DefaultProperty("ResourceIDGlobal"), ToolboxData("<{0}:ButtonBarIcon runat=\"server\" />"), DefaultEvent("Click")]
	public class ButtonBarIcon : System.Web.UI.WebControls.WebControl, IPostBackEventHandler
	{
		[Category("Appearance"), DefaultValue(""), Bindable(true)]
		public bool RegisterForToggleSearch
		{
			// A missing or non-bool ViewState entry reads as false.
			get { object o = ViewState["RegisterForToggleSearch"]; return (o is bool && (bool)o); }
			set { ViewState["RegisterForToggleSearch"] = value; }
		}

		/// <summary>
		/// Script text placed before the postback call, both in the anchor's onclick and in the
		/// toggle-search function; a null value inserts nothing.
		/// </summary>
		[Category("Appearance"), DefaultValue(""), Bindable(true)]
		public string JavascriptBeforePostback
		{
			get { return (string)this.ViewState["JavascriptBeforePostback"]; }
			set { ViewState["JavascriptBeforePostback"] = value; }
		}

		/// <summary>
		/// Global resource key for the caption; when set it overrides any text id from the config
		/// files.
		/// </summary>
		[Category("Appearance"), Bindable(true), DefaultValue("")]
		public string ResourceIDGlobal
		{
			get
			{
				return (string)ViewState["ResourceIDGlobal"];
			}
			set
			{
				ViewState["ResourceIDGlobal"] = value;
			}
		}

		/// <summary>
		/// Literal caption, shown only when neither ResourceIDGlobal nor a config entry supplies a
		/// text resource id.
		/// </summary>
		[Bindable(true), DefaultValue(""), Category("Appearance")]
		public string Text
		{
			get
			{
				return (string)ViewState["Text"];
			}
			set
			{
				ViewState["Text"] = value;
			}
		}

		/// <summary>
		/// Used to look up button bar information from a config file.
		/// </summary>
		[Bindable(true), DefaultValue(""), Category("Appearance")]
        public string ConfigID
        {
            // Render fills this in when it is empty, so reading it later in the same request
            // returns the derived key.
            get
            {
                return (string)ViewState["ConfigID"];
            }
            set
            {
                ViewState["ConfigID"] = value;
            }
        }

		/// <summary>
		/// Gets or sets the name of the icon for the ButtonBar; do not specify the full absolute url.
		/// </summary>
		[Category("Appearance"), Bindable(true), DefaultValue("")]
		public string ImageFile
		{
			// When set, this replaces any image named by the config files.
			get
			{
				return (string)ViewState["ImageFile"];
			}
			set
			{
				ViewState["ImageFile"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the navigate target for the page.
		/// </summary>
		/// <value>The navigate target.</value>
		[Bindable(true), Category("Behavior"), DefaultValue("")]
		public string NavigateTarget
		{
			// Any non-empty value adds a target attribute; _parent keeps navigation in place
			// through parent.location, and other values open a named window.
			get
			{
				return (string)ViewState["NavigateTarget"];
			}
			set
			{
				ViewState["NavigateTarget"] = value;
			}
		}
		
		/// <summary>
		/// When set, navigation takes precedence over ClientSideScriptOnClick and over postback in
		/// GetBeginAnchorTag.
		/// </summary>
		[Bindable(true), DefaultValue(""), Category("Behavior")]
		public string NavigateURL
		{
			get
			{
				return (string)ViewState["NavigateURL"];
			}
			set
			{
				ViewState["NavigateURL"] = value;
			}
		}

		/// <summary>
		/// Used only when NavigateURL is empty; the script replaces the postback entirely.
		/// </summary>
		[Bindable(true), DefaultValue(""), Category("Behavior")]
		public string ClientSideScriptOnClick
		{
			get
			{
				return (string)ViewState["ClientSideScriptOnClick"];
			}
			set
			{
				ViewState["ClientSideScriptOnClick"] = value;
			}
		}

        #region Private Variables...
        /// <summary>
        /// One Button element of the config XML: id is the lookup key, text is a global resource id
        /// and image is a file name under the theme's ButtonBar icon folder.
        /// </summary>
        internal class ButtonBarConfigItem
        {
            public string ID;
            public string TextResourceID;
            public string Image;
        }
        /// <summary>
        /// Prefix of the cache key. The theme name is appended, and a null or empty theme yields
        /// the bare prefix, which is the entry for the App_Data file.
        /// </summary>
        const string configCachekey = "6985562F-8C09-4b76-BC74-3A99416F779F";
        static string buttonBarConfigFile = "";
        #endregion
        #region Properties...
        public static string ButtonBarConfigFile
        {
            get { return buttonBarConfigFile; }
            set { ButtonBarIcon.buttonBarConfigFile = value; }
        }
        #endregion
        #region Methods...
        /// <summary>
        /// Returns the button definitions for the given theme, or for the App_Data file when
        /// skinOrNull is null or empty, loading and caching them on first use; returns null outside
        /// an HTTP request. The cache entry depends on the file, so editing the XML causes a reload
        /// on the next lookup.
        /// </summary>
        internal Dictionary<string, ButtonBarIcon.ButtonBarConfigItem> GetConfigFile(string skinOrNull)
        {
            if (HttpContext.Current == null)
                return null;
            Dictionary<string, ButtonBarConfigItem> configitems = HttpRuntime.Cache[configCachekey + skinOrNull] as Dictionary<string, ButtonBarConfigItem>;
            if (configitems == null)
            {
                string filename = HttpContext.Current.Server.MapPath("~/App_Data/ButtonBarIcons.xml");
                if (!String.IsNullOrEmpty(skinOrNull))
                    filename = HttpContext.Current.Server.MapPath("~/App_Themes/" + skinOrNull + "/ButtonBarIcons.xml");
                configitems = LoadButtonBarConfigFile(filename);
                HttpRuntime.Cache.Insert(configCachekey + skinOrNull, configitems, new System.Web.Caching.CacheDependency(filename));
            }
            return configitems;
        }
        /// <summary>
        /// Parses every Button element at any depth into a dictionary keyed by the lower-cased id
        /// attribute, so lookups must lower-case too, and a later duplicate id replaces the earlier
        /// one. A missing file gives an empty dictionary. An element without id throws inside the
        /// inner try and is skipped. A read error ends parsing and returns what was collected so
        /// far.
        /// </summary>
        internal Dictionary<string, ButtonBarIcon.ButtonBarConfigItem> LoadButtonBarConfigFile(string filename)
        {
            Dictionary<string, ButtonBarIcon.ButtonBarConfigItem> configitems = new Dictionary<string, ButtonBarIcon.ButtonBarConfigItem>();
            try
            {
                if (!File.Exists(filename))
                    return configitems;
                using (XmlTextReader reader = new XmlTextReader(filename))
                {
                    // Keeps the reader from resolving external DTDs or entities referenced by the
                    // file.
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        if (reader.Name == "Button" && reader.NodeType == XmlNodeType.Element)
                        {
                            try
                            {
                                ButtonBarIcon.ButtonBarConfigItem configitem = new ButtonBarConfigItem();
                                configitem.ID = reader["id"];
                                configitem.TextResourceID = reader["text"];
                                configitem.Image = reader["image"];
                                configitems[configitem.ID.ToLowerInvariant()] = configitem;
                            }
                            catch { }
                        }
                    }
                    reader.Close();
                }
            }
            catch { }
            return configitems;
        }
        #endregion

        /// <summary>
        /// Placeholders: {0} image tag, {1} caption, {2} opening anchor from GetBeginAnchorTag, {3}
        /// the control's ClientID. The template supplies the closing &lt;/a&gt;, so the anchor
        /// builder must return only an opening tag.
        /// </summary>
        public static string HtmlTemplate = @"<div id=""{3}"" class=""ButtonBarDivElement"">
	{2}
		<span class=""ButtonBarLeftWrap"">
			<span class=""ButtonBarRightWrap"">
				<span class=""ButtonBarInnerWrap"">
					<div class=""ButtonBarMenuIcon"">{0}</div>
					<div class=""ButtonBarMenuIconText"">{1}</div>
				</span>
			</span>
		</span>
	</a>
</div>";
      /// <summary>
      /// Compact variant using the same placeholder numbers as HtmlTemplate but leaving out the
      /// image slot {0}.
      /// </summary>
      public static string SevenSkinTemplate
        {
            get
            {
                return @"<div id=""{3}"" class=""BBButton"">{2}{1}</a></div>";
            }
        }

	  /// <summary>
	  /// Namespace prefix stripped from the page's class name when deriving ConfigID; with the
	  /// default empty string nothing is stripped.
	  /// </summary>
	  public static string BaseNamespace = "";

		protected override void Render (System.Web.UI.HtmlTextWriter output)
		{
            // In the designer a dotted placeholder box is drawn instead, showing the ID and the
            // resource name without a leading buttonbar_. Example: buttonbar_Save shows Save,
            // while exactly buttonbar_ is left as is.
            if (Site != null && Site.DesignMode)
            {
                string resname = ResourceIDGlobal;
                if (resname.StartsWithInvariant("buttonbar_") && resname.Length > "buttonbar_".Length)
                    resname = resname.Substring("buttonbar_".Length);
                output.Write("<div style='border: dotted 1px gray; background-color: silver; margin: 2px; padding: 2px;'>[" + ID + "]<br/>" + resname + "</div>");
                return;
            }
            
            string imagefile = "";
            string textresid = "";
            // Derives the key from the page's base type, which for a compiled .aspx page is its
            // code-behind class. Example: BaseNamespace EvbeDex.Web. and base type
            // EvbeDex.Web.Admin.Users with ID btnSave give Admin.Users_btnSave, looked up as
            // admin.users_btnsave.
            if (String.IsNullOrEmpty(ConfigID))
            {
                string replaceWith1 = BaseNamespace;
                string allNamespace = Page.GetType().BaseType.ToString();
                if (allNamespace.StartsWith(replaceWith1))
                    allNamespace = allNamespace.Substring(replaceWith1.Length);
                ConfigID = allNamespace + "_" + ID;
            }
            // The App_Data entry is applied first and the theme entry second, so the theme wins. A
            // text id replaces the current one only when it is non-empty, but the image is copied
            // as is, so a theme entry without an image attribute clears the App_Data image.
            if (!String.IsNullOrEmpty(ConfigID))
            {
                var buttonBarConfigFile = GetConfigFile(null);
                ButtonBarConfigItem buttonBarConfigItem;
                if (buttonBarConfigFile != null &&
                    buttonBarConfigFile.TryGetValue(ConfigID.ToLowerInvariant(), out buttonBarConfigItem))
                {
                    if (!String.IsNullOrEmpty(buttonBarConfigItem.TextResourceID))
                        textresid = buttonBarConfigItem.TextResourceID;
                    imagefile = buttonBarConfigItem.Image;
                }
                buttonBarConfigFile = GetConfigFile(this.Page.Theme);
                if (buttonBarConfigFile != null &&
                    buttonBarConfigFile.TryGetValue(ConfigID.ToLowerInvariant(), out buttonBarConfigItem))
                {
                    if (!String.IsNullOrEmpty(buttonBarConfigItem.TextResourceID))
                        textresid = buttonBarConfigItem.TextResourceID;
                    imagefile = buttonBarConfigItem.Image;
                }
            }
            // Explicit properties override both config files.
            if (!string.IsNullOrEmpty(ImageFile))
                imagefile = ImageFile;
            if (!String.IsNullOrEmpty(ResourceIDGlobal))
                textresid = ResourceIDGlobal;
            // Config text ids apply when ResourceIDGlobal is not set. With no text id at all, the
            // literal Text is shown.
            output.Write(HtmlTemplate, GetImageTag(imagefile), String.IsNullOrEmpty(textresid) ? Text : ResourceManager.GetGlobalResourceString(textresid), GetBeginAnchorTag(TabIndex), ClientID);
            // Defines a global ToggleSearchClear function that runs JavascriptBeforePostback and
            // then posts this control back; the doubled braces are literal braces in the format
            // string.
            if (RegisterForToggleSearch)
                output.Write("<script type='text/javascript'>ToggleSearchClear = function() {{ {0} {1}; return false; }}</script>", JavascriptBeforePostback, Page.ClientScript.GetPostBackEventReference(this, ""));
		}

        
		/// <summary>
		/// Returns the HTML for the icon to render
		/// </summary>
		/// <returns>Returns the HTML for the icon to render</returns>
		private string GetImageHtml ()
		{
			// In design mode the path stays app-relative under the _base theme; otherwise it is
			// built from the application path and the current theme.
			string strImageUrl = "";
			if (!String.IsNullOrEmpty(ImageFile))
			{
                if (Site != null && Site.DesignMode)
				{ 
					strImageUrl = "~/App_Themes/_base/Images/Icons/ButtonBar/" + ImageFile;
				}
				else 
				{ 
                    strImageUrl = string.Format("{0}App_Themes/{1}/Images/Icons/ButtonBar/{2}", WebPath.VirtualAppPath, Page.Theme, ImageFile);
				}
			}

			// Uses tab index -1 and closes the anchor itself.
			return String.Format("{0}<img src='{1}' align='bottom' /></a>",
				GetBeginAnchorTag(-1),
				strImageUrl);
		}

		#region Anchor Tag and Other methods

		/// <summary>
		/// Returns the proper opening tag for the icon.
		/// </summary>
        protected virtual string GetBeginAnchorTag(int tabindex)
        {
            // Precedence is NavigateURL, then ClientSideScriptOnClick, then postback. Each onclick
            // returns false so the browser does not also follow the href.
            if (!String.IsNullOrEmpty(NavigateURL))
            {
                string targetControl = "";
                string _JavascriptLocationAction = "window.location.href";
                if (!String.IsNullOrEmpty(NavigateTarget))
                {
                    targetControl = string.Format(@" target=""{0}""", NavigateTarget);
                    _JavascriptLocationAction = "parent.location.href";
                }
                // An empty target navigates the current window, and _parent navigates the parent
                // window while also setting target. Any other target is opened with window.open
                // using the escaped target as the window name. Example: NavigateTarget _blank
                // gives window.open('url','_blank','').
                if (NavigateTarget == "_parent" || String.IsNullOrEmpty(targetControl))
                    return String.Format(@"<a class=""ButtonBarAnchor"" href=""{0}""{1} onclick=""{3} = '{0}'; return false;"" tabindex='{2}'>",
                        EvbeDex.Common.TextHelper.EscapeString(NavigateURL),
                        targetControl, tabindex,_JavascriptLocationAction);
                else
                    return String.Format(@"<a class=""ButtonBarAnchor"" href=""{0}""{1} onclick=""window.open('{0}','{4}',''); return false;"" tabindex='{2}'>",
                        EvbeDex.Common.TextHelper.EscapeString(NavigateURL),
                        targetControl, tabindex, _JavascriptLocationAction, TextHelper.EscapeString(NavigateTarget));
            }
            else if (!String.IsNullOrEmpty(ClientSideScriptOnClick))
            {
                return String.Format(@"<a class=""ButtonBarAnchor"" target=""_self"" href=""#"" tabindex='{1}' onclick=""{0}; return false;"">", ClientSideScriptOnClick, tabindex);
            }
            else
            {
                // GetPostBackEventReference with an empty argument produces the client call that
                // makes ASP.NET invoke RaisePostBackEvent on this control with an empty string.
                return String.Format(@"<a class=""ButtonBarAnchor"" target=""_self"" href=""#"" tabindex='{1}' onclick=""{2} {0}; return false;"">", 
                    Page.ClientScript.GetPostBackEventReference(this, ""), tabindex, JavascriptBeforePostback);
            }
        }

		/// <summary>
		/// Gets the HTML for the image based on the filename
		/// </summary>
        protected virtual string GetImageTag(string imagename)
        {
            // An empty name yields no img, leaving the icon div empty.
            if (string.IsNullOrEmpty(imagename)) return "";

            return string.Format("<img src='{0}App_Themes/{1}/Images/Icons/ButtonBar/{2}' />", WebPath.VirtualAppPath, this.Page.Theme, imagename);
        }

		#endregion
		
		/// <summary>
		/// Used to surface the event through the ButtonBarIcon class
		/// </summary>
		/// <param name="eventArgument"></param>
		public void RaisePostBackEvent (string eventArgument)
		{
			// Runs when the postback targets this control; the argument is wrapped in
			// ButtonBarIconEventArgs and passed to Click subscribers.
			if (Click != null)
                Click(this, new ButtonBarIconEventArgs(eventArgument));
		}

		public event EventHandler Click;

		protected virtual void OnClick(ButtonBarIconEventArgs e)
		{
			if (Click != null)
				Click(this, e);
		}
	}

	/// <summary>
	/// Variant that renders only an anchor inside a div carrying the control's CssClass, with no
	/// image or caption markup.
	/// </summary>
	public class ButtonBarImageIcon : ButtonBarIcon
	{
		/// <summary>
		/// {0} CssClass, {1} opening anchor, {2} ClientID; the template closes the anchor itself.
		/// </summary>
		private static string ImageIconHtmlTemplate = @"<div id=""{2}"" class=""BBButton {0}"">{1}</a></div>";

		public ButtonBarImageIcon()
		{
		}

		protected override void Render (System.Web.UI.HtmlTextWriter output)
		{
            if (Site != null && Site.DesignMode)
            {
                string resname = ResourceIDGlobal;
                if (resname.StartsWithInvariant("buttonbar_") && resname.Length > "buttonbar_".Length)
                    resname = resname.Substring("buttonbar_".Length);
                output.Write("<div style='border: dotted 1px gray; background-color: silver; margin: 2px; padding: 2px;'>[" + ID + "]<br/>" + resname + "</div>");
                return;
            }

            // ConfigID is derived the same way as in the base class, though this Render reads no
            // config file.
            if (String.IsNullOrEmpty(ConfigID))
            {
                string replaceWith1 = ButtonBarIcon.BaseNamespace;
                string allNamespace = Page.GetType().BaseType.ToString();
                if (allNamespace.StartsWith(replaceWith1))
                    allNamespace = allNamespace.Substring(replaceWith1.Length);
                ConfigID = allNamespace + "_" + ID;
            }
            output.Write(ImageIconHtmlTemplate, CssClass, GetBeginAnchorTag(TabIndex), ClientID);
		}

        /// <summary>
        /// Points images at the theme's Images/Misc folder instead of Images/Icons/ButtonBar; an
        /// empty name still yields an empty string.
        /// </summary>
        protected override string GetImageTag(string imagename)
        {
            if (string.IsNullOrEmpty(imagename)) return "";

            return string.Format("<img src='{0}App_Themes/{1}/Images/Misc/{2}' />", WebPath.VirtualAppPath, this.Page.Theme, imagename);
        }
	}
}
