using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
    /// <summary>
    /// Control used for displaying a hyperlink with an image
    /// </summary>
	[ToolboxData("<{0}:TextImageButton runat=server></{0}:TextImageButton>")]
	[DefaultProperty("Text"), DefaultEvent("Click")]
	public class TextImageButton : WebControl, IPostBackEventHandler
	{
		/// <summary>
		/// The text value
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue("")]
		public string Text
		{
			get { return (string)ViewState["Text"]; }
			set { ViewState["Text"] = value; }
		}

		/// <summary>
		/// The image to use
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue("")]
		public string ImageURL
		{
			get { return (string)ViewState["ImageURL"]; }
			set { ViewState["ImageURL"] = value; }
		}
        /// <summary>
        /// Renders the control
        /// </summary>
        /// <param name="output">HTML output stream</param>
		protected override void Render(HtmlTextWriter output)
		{
			// The link posts back to this control, which calls RaisePostBackEvent with an empty
			// argument.
			output.AddAttribute("href", "javascript:" + this.Page.ClientScript.GetPostBackEventReference(this, ""));
			if (this.CssClass != null && this.CssClass.Length > 0)
				output.AddAttribute("class", this.CssClass);
			output.RenderBeginTag("a");
			if (ImageURL != null && ImageURL.Length > 0)
			{
				output.AddAttribute("src", ImageURL);
				// The alt attribute is written only when Text is non-empty.
				if (Text != null && Text.Length > 0)
					output.AddAttribute("alt", Text);
				output.RenderBeginTag("img");
				output.RenderEndTag();
			}
			if (Text != null && Text.Length > 0)
				output.Write(Text);
			else
				output.Write("[{0}]", ID);
			output.RenderEndTag();
		}

        /// <summary>
        /// Raiser for post back
        /// </summary>
        /// <param name="eventArgument">Event argument</param>
        public void RaisePostBackEvent(string eventArgument)
        {
            // Click is raised only when handlers are attached.
            if (this.Click != null)
            {
                this.Click(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handle click events (server side)
        /// </summary>
        [Category("Action")]
        public event EventHandler Click;
        /// <summary>
        /// Raiser for Server side click event
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnClick(EventArgs e)
        {
            // The handlers receive EventArgs.Empty rather than the argument passed in.
            if (this.Click != null)
            {
                this.Click(this, EventArgs.Empty);
            }
        }
    }
}
