using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EvbeDex.Common;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Draws an action anchor button that calls a server-side code each time it is clicked
	/// </summary>
	[ToolboxData("<{0}:ButtonBarIcon runat=\"server\" />")]
    [DefaultProperty("ResourceIDGlobal"), DefaultEvent("Click")]
	public class SimpleButton : WebControl, IPostBackEventHandler
	{
		/// <summary>
		/// BaseNamespace strips reference IDs if this is set to the same as the page namespace.
		/// <example>
		/// MyApp.Admin_Mail_Export strips BaseNamespace MyApp to yield just Admin_Mail_Export
		/// </example>
		/// </summary>
		public static String BaseNamespace = "";
		
		/// <summary>
		/// Js to be executed before postback. Must have trailing semicolon
		/// </summary>
		[DefaultValue(""), Bindable(true), Category("Appearance")]
		public String JavascriptBeforePostback
		{
			get { return (String) ViewState["JavascriptBeforePostback"]; }
			set { ViewState["JavascriptBeforePostback"] = value; }
		}

		/// <summary>
		/// The resource id of the text/image
		/// </summary>
		[Bindable(true),
		 Category("Appearance"),
		 DefaultValue("")]
		public String ResourceIDGlobal
		{
			get { return (String) ViewState["ResourceIDGlobal"]; }
			set { ViewState["ResourceIDGlobal"] = value; }
		}

		/// <summary>
		/// Raw text
		/// </summary>
		[Bindable(true),
		 Category("Appearance"),
		 DefaultValue("")]
		public String Text
		{
			get { return (String) ViewState["Text"]; }
			set { ViewState["Text"] = value; }
		}

        /// <summary>
        /// Gets/Sets the target url if the SimpleButton is a NavigatingButton type
        /// </summary>
        [Bindable(true),
        Category("Behavior"),
        DefaultValue("")]
        public String NavigateTarget
        {
            get { return (String)ViewState["NavigateTarget"]; }
            set { ViewState["NavigateTarget"] = value; }
        }

        /// <summary>
        /// Gets/Sets the target url if the SimpleButton is a NavigatingButton type
        /// </summary>
        [Bindable(true), 
        Category("Behavior"),
        DefaultValue("")]
        public String NavigateURL
        {
            get { return (String)ViewState["NavigateURL"]; }
            set { ViewState["NavigateURL"] = value; }
        }

        /// <summary>
        /// Gets/Sets the client side script (ie JavaScript) which is to be fired OnClick
        /// </summary>
        [Bindable(true),
        Category("Behavior"),
        DefaultValue("")]
        public String ClientSideScriptOnClick
        {
            get { return (String)ViewState["ClientSideScriptOnClick"]; }
            set { ViewState["ClientSideScriptOnClick"] = value; }
        }

        /// <summary>
        /// Gets/Sets the URL to POST back to
        /// </summary>
        [Bindable(true),
        Category("Behavior"),
        DefaultValue("")]
        public String PostBackUrl { get; set; }

        /// <summary>
        /// Adds various attributes (such as onclick and name) to render
        /// </summary>
        /// <param name="writer"></param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // When PostBackUrl is set, the anchor gets a cross-page onclick here;
            // GetBeginAnchorTag also writes its own onclick into the tag it emits.
            if (PostBackUrl.HasValueTrimmed())
            {
                PostBackOptions options = new PostBackOptions(this);
                options.ActionUrl = PostBackUrl;
                // The options carry ActionUrl, so the generated script posts the form to
                // PostBackUrl rather than back to this page.
                String onclickCode = Page.ClientScript.GetPostBackEventReference(options);
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, onclickCode);
                //to ensure target page can see ontrol type and id
                writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            }
        }
        
		/// <summary>
		/// Draws the control
		/// </summary>
		/// <param name="output"></param>
		protected override void Render(HtmlTextWriter output)
		{
			String rid;
			// At design time no resources or client script are available, so a bordered
			// placeholder shows the ID and the resource ID without any "buttonbar_" prefix.
			if (Site != null && Site.DesignMode)
			{
				rid = ResourceIDGlobal;
				// The length check keeps a bare "buttonbar_" from being cut down to an empty
				// label.
				if (rid.StartsWithInvariant("buttonbar_") && rid.Length > "buttonbar_".Length)
					rid = rid.Substring("buttonbar_".Length);
				output.Write("<div style='border: dotted 1px gray; background-color: silver; margin: 2px; padding: 2px;'>[" + ID + "]<br/>" + rid + "</div>");
			}
			else
			{
				String language = "";
				String ns = BaseNamespace;
				String page = "Page";
				if (Page != null)
					page = Page.GetType().BaseType.ToString();
				// With BaseNamespace left empty, StartsWith is true and nothing is removed.
				if (page.StartsWith(ns))
					page = page.Substring(ns.Length);
				if (!String.IsNullOrEmpty(ResourceIDGlobal))
					language = ResourceIDGlobal;

                // {1} is the opening anchor tag and {0} the label; ResourceIDGlobal takes priority
                // over Text whenever it is non-empty.
                output.Write("{1}<span class=\"sbOut\"><span class=\"sbIn\"><span class=\"sbText\">{0}</span></span></span></a>",
                             String.IsNullOrEmpty(ResourceIDGlobal)
                                 ? Text
                                 : ResourceManager.GetGlobalResourceString(language), GetBeginAnchorTag(TabIndex));
			}
		}

        protected virtual String GetBeginAnchorTag(Int32 tabindex)
        {
            if (!String.IsNullOrEmpty(NavigateURL))
            {
                String target = "";
                String parentStr = "window.location.href";
                if (!String.IsNullOrEmpty(NavigateTarget))
                {
                    target = string.Format(" target=\"{0}\"", NavigateTarget);
                    parentStr = "parent.location.href";
                }

                // A named target opens the URL in that frame or window through a plain href.
                if (target != "")
                    //If there is a target link, no special behavior on click
                   return string.Format("<a class=\"SimpleButton\" href=\"{0}\"{1} tabindex='{2}'>", TextHelper.EscapeString(NavigateURL), target, tabindex);
                

                //If there is no target, on click,redirect to url and set the window url for this page
                return string.Format("<a class=\"SimpleButton\" href=\"{0}\"{1} onclick=\"{3} = '{0}'; return false;\" tabindex='{2}'>", TextHelper.EscapeString(NavigateURL), target, tabindex, parentStr);
            }

            //If there is client side code for click, simply put it in as the onclick and return false to stop the anchor click response
            if (!String.IsNullOrEmpty(ClientSideScriptOnClick))
                return string.Format("<a class=\"SimpleButton\" target=\"_self\" href=\"#\" tabindex='{1}' onclick=\"{0}; return false;\">", ClientSideScriptOnClick, tabindex);

            //Do a normal postback if a PostBackUrl has not been specified
            String postBackUrlAttribute = String.Empty;
            // This branch checks HasValue while AddAttributesToRender checks HasValueTrimmed, so a
            // whitespace-only PostBackUrl is handled differently in the two places.
            if(PostBackUrl.HasValue())
            {
                PostBackOptions options = new PostBackOptions(this) { ActionUrl = PostBackUrl };
                // Double quotes are changed to single quotes because the script goes inside
                // onclick="...".
                postBackUrlAttribute = Page.ClientScript.GetPostBackEventReference(options).Replace('"', '\'');
            }
            string onclickScriptAttribute = postBackUrlAttribute.HasValue() ? postBackUrlAttribute : Page.ClientScript.GetPostBackEventReference(this, "");
            // JavascriptBeforePostback is written straight in front of the postback call, which is
            // why it needs its own trailing semicolon.
            return string.Format("<a class=\"SimpleButton\" target=\"_self\" href=\"#\" tabindex='{1}' onclick=\"{2} {0}; return false;\">", onclickScriptAttribute, tabindex, JavascriptBeforePostback);
        }

		#region IPostBackEventHandler Members
        /// <summary>
        /// Postback
        /// </summary>
        /// <param name="eventArgument"></param>
        public void RaisePostBackEvent(String eventArgument)
        {
            // Click is declared as EventHandler, so handlers must cast e to ButtonBarIconEventArgs
            // to read the argument.
            if (Click != null)
                Click(this, new ButtonBarIconEventArgs(eventArgument));
        }

        /// <summary>
        /// Event raised when the icon is clicked
        /// </summary>
        public event EventHandler Click;

        /// <summary>
        /// Define a click delegate and cause attached delegates to fire
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnClick(ButtonBarIconEventArgs e)
        {
            if (Click != null)
                Click(this, e);
        }
		#endregion
	}
}
