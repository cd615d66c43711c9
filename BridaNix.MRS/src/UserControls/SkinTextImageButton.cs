using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls
{
    /// <summary>
    /// This control provides a hyperlink to a resource with an image (which is resolved to the selected skin folder) prefixed to the text.
    /// </summary>
    [DefaultEvent("Click"),
          ToolboxData("<{0}:SkinTextImageButton runat=server></{0}:SkinTextImageButton>"),
          DefaultProperty("Text")]
    public class SkinTextImageButton : WebControl, IPostBackEventHandler
    {
        /// <summary>
        /// Text to display when neither ResourceIDGlobal nor ResourceIDPage is set
        /// </summary>
        [Category("Appearance"),
          DefaultValue(""),
          Bindable(true)]
        public string Text
        {
            get
            {
                // Null when never set. Render treats null and empty alike and falls through to the
                // bracketed ID.
                return (string)ViewState["Text"];
            }

            set
            {
                ViewState["Text"] = value;
            }
        }

        /// <summary>
        /// Resource ID within the current page.  The text is looked up as the page's class name (without the leading application namespace), an underscore and this value
        /// </summary>
        [Category("Appearance"),
          DefaultValue(""),
          Bindable(true)]
        public string ResourceIDPage
        {
            get
            {
                return (string)ViewState["ResourceIDPage"];
            }

            set
            {
                ViewState["ResourceIDPage"] = value;
            }
        }

        /// <summary>
        /// Display the text
        /// </summary>
        [Category("Appearance"),
          DefaultValue("True"),
          Bindable(true)]
        public bool ShowText
        {
            get
            {
                // Unset view state means true, matching the DefaultValue attribute.
                if (ViewState["ShowText"] == null)
                    return true;

                return (bool)ViewState["ShowText"];
            }

            set
            {
                ViewState["ShowText"] = value;
            }
        }

        /// <summary>
        /// The global resource ID for the text; takes precedence over ResourceIDPage and Text
        /// </summary>
        [Category("Appearance"),
          DefaultValue(""),
          Bindable(true)]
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
        /// The name of the image file, without the path.  It is resolved to the Images folder of the selected skin.
        /// </summary>
        [Category("Appearance"),
          DefaultValue(""),
          Bindable(true)]
        public string ImageFile
        {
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
        /// The target for the hyperlink, like "_blank" or the name of the frame to load resource into.  NavigateURL must be set for this to be any use.
        /// </summary>
        [Category("Behavior"),
          DefaultValue(""),
          Bindable(true)]
        public string NavigateTarget
        {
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
        /// The URL to navigate to, just like a normal Href link
        /// </summary>
        [Category("Behavior"),
          DefaultValue(""),
          Bindable(true)]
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
        /// The client side javascript to execute when this control is clicked, use this instead of a Click event, or to execute when the browser does something dynamic (such as open a window).
        /// </summary>
        [Category("Behavior"),
          DefaultValue(""),
          Bindable(true)]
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

        /// <summary>
        /// Raises the Click event when the control posts back.
        /// </summary>
        /// <param name="eventArgument"></param>
        public void RaisePostBackEvent(string eventArgument)
        {
            // Fired by the postback href emitted in Render. The event argument is always empty
            // there and is not read.
            if (_event != null)
                _event(this, EventArgs.Empty);
        }

        /// <summary>
        /// Render: &lt;a [href/onclick=PostbackEventReference][target][class]&gt;&lt;img src=skin path/Images/image file border="0" align="absmiddle"/&gt;Text&lt;/a&gt; with HTML output stream.
        /// </summary>
        /// <param name="output">HTML output stream</param>
        protected override void Render(System.Web.UI.HtmlTextWriter output)
        {
            string sMyText;
            // Text precedence: the global resource, then the page resource, then Text. Only the
            // first non-empty ID is used.
            if (!string.IsNullOrEmpty(ResourceIDGlobal))
                sMyText = EvbeDex.Common.ResourceManager.GetGlobalResourceString(ResourceIDGlobal);
            else if (!string.IsNullOrEmpty(ResourceIDPage))
            {
                // At run time Page is the class generated for the .aspx, so its base type is the
                // code-behind class. BridaNix.MRS.About.frmCheckUp becomes About.frmCheckUp,
                // and ResourceIDPage "Title" looks up "About.frmCheckUp_Title".
                string sClassName = Page.GetType().BaseType.ToString();
                if (sClassName.StartsWith("BridaNix.MRS."))
                    sClassName = sClassName.Substring("BridaNix.MRS.".Length);
                sMyText = EvbeDex.Common.ResourceManager.GetGlobalResourceString(sClassName + "_" + ResourceIDPage, sClassName + "_");
            }
            else
                sMyText = Text;

            // Link precedence: NavigateURL, then ClientSideScriptOnClick, then a server postback.
            // NavigateTarget is emitted only alongside NavigateURL.
            if (!string.IsNullOrEmpty(NavigateURL))
            {
                output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Href, NavigateURL);
                if (!string.IsNullOrEmpty(NavigateTarget))
                    output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Target, NavigateTarget);
            }
            else if (!string.IsNullOrEmpty(ClientSideScriptOnClick))
            {
                // The "#" href keeps the anchor rendered as a link while the script does the work.
                output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Href, "#");
                output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Onclick, ClientSideScriptOnClick);
            }
            else
                output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Href, "javascript:" + Page.ClientScript.GetPostBackEventReference(this, ""));

            if (!string.IsNullOrEmpty(CssClass))
                output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, CssClass);
            // Only an onClick entry is copied from Attributes. Other entries there are not written
            // by this method.
            if (!string.IsNullOrEmpty(Attributes["onClick"]))
                output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Onclick, Attributes["onClick"]);

            // RenderBeginTag consumes every attribute added so far. The img attributes must
            // therefore be added after it, or they would land on the anchor.
            output.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.A);

            if (!string.IsNullOrEmpty(ImageFile))
            {
                // At design time a fixed default-skin path is used instead of the user's selected
                // skin.
                if (Site != null && Site.DesignMode)
                    output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, "/SMWeb2/Skins/_default/Images/" + ImageFile);
                else
                    output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, UserHelper.SelectedSkinVPath + "Images/" + ImageFile);
                output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Align, "absmiddle");
                output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Border, "0");
                // Img is opened and closed at once with no content; the image file name is
                // appended to the skin's Images folder.
                output.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Img);
                output.RenderEndTag();
            }

            if (ShowText)
            {
                // The leading space separates the text from the image. With no text resolved, the
                // ID shows in brackets, such as "[btnSave]", so a missing resource is visible.
                if (!string.IsNullOrEmpty(sMyText))
                    output.Write(" " + sMyText);
                else
                    output.Write(" [{0}]", ID);
            }

            output.RenderEndTag();
        }


        /// <summary>
        /// The backing delegate for Click, used by both RaisePostBackEvent and OnClick.
        /// </summary>
        private EventHandler _event;                   //  in effect, event is hidden  through this property

        /// <summary>
        /// Raised when the button is clicked
        /// </summary>
        public event EventHandler Click
        {
            // Synchronized locks the instance while a handler is added, so concurrent adds don't
            // lose one.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _event += value;
            }
            // Removal is locked the same way as add.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _event -= value;
            }
        }

        /// <summary>
        /// Raises the <see cref="Click"/> event.
        /// </summary>
        /// 
        /// <param name="e">
        /// An <see cref="EventArgs"/> that contains event data.
        /// </param>
        protected virtual void OnClick(EventArgs e)
        {
            // Invokes the same handlers as a postback click, with empty event args.
            if (_event != null)
                _event(this, EventArgs.Empty);
        }
    }
}
