using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.ComponentModel;

namespace EvbeDex.Web.Controls
{
    /// <summary>
    /// Renders an UpdatePanel with an optional HTML element that surrounds it
    /// </summary>
    public class StyledUpdatePanel : UpdatePanel
    {
        #region global variables

        private string _cssClass;
        private HtmlTextWriterTag _tag = HtmlTextWriterTag.Div;

        #endregion


        #region declarations

        /// <summary>
        /// Defines a CSS class to apply to this panel
        /// </summary>
        [DefaultValue(""), Description("Applies a style to the panel.")]
        public string Style
        {
            get
            {
                // This value is written as the inline style attribute in RenderChildren, not as a
                // class. Null reads back as empty, which renders no style attribute.
                return (this._cssClass != null) ? this._cssClass : string.Empty;
            }
            set
            {
                this._cssClass = value;
            }
        }

        /// <summary>
        /// Gets or sets the rendering mode that determines how to render the content of the <see cref="T:System.Web.UI.UpdatePanel"/> control to the client.
        /// </summary>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="value"/> is not one of the <see cref="UpdatePanelRenderMode"/> values.
        /// </exception>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UpdatePanelRenderMode RenderMode
        {
            get
            {
                // The property is redeclared only to hide it from the designer and property grid.
                // Reads and writes go straight to the base.
                return base.RenderMode;
            }
            set
            {
                base.RenderMode = value;
            }
        }


        /// <summary>
        /// Defines a container that will surround this panel
        /// </summary>
        [DefaultValue(HtmlTextWriterTag.Div), Description("The tag to render for the panel.")]
        public HtmlTextWriterTag Tag
        {
            get
            {
                return this._tag;
            }
            set
            {
                this._tag = value;
            }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public StyledUpdatePanel()
            : base()
        {
        }


        #region Protected Functions

        /// <summary>
        /// A helper function for rendering the container.
        /// </summary>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            // During an asynchronous partial update, the base writes the panel content, and Tag
            // and Style are not rendered.
            if (this.IsInPartialRendering)
            {
                base.RenderChildren(writer);
            }

            else
            {
                // The container keeps ClientID as its id, which partial updates use to find the
                // element to refill.
                writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);

                if (this.Style.Length > 0)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Style, this.Style);
                }

                // Tag defaults to Div. Any HtmlTextWriterTag can be chosen as the container.
                writer.RenderBeginTag(this.Tag);
                foreach (Control c in this.Controls)
                {
                    c.RenderControl(writer);
                }
                writer.RenderEndTag();
            }
        }

        #endregion Protected Functions
    }
}
