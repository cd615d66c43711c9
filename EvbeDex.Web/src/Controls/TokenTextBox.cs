/*
 * Extends a validated text box with two image links rendered after it. One opens a popup for
 * inserting an existing translatable token and the other a popup for adding a new translatable
 * string, each positioned against this box through its client ID. OnPreRender builds both links
 * and registers the client functions they call. Render then writes them manually, so it relies on
 * OnPreRender having created them first.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.ValidatedControls;

namespace EvbeDex.Web.Controls
{
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:TokenTextBox runat=server></{0}:TokenTextBox>")]
    public class TokenTextBox : VTextBox
    {
        /// <summary>
        /// These links are never added to Controls; they exist only for the manual write in Render.
        /// </summary>
        HyperLink addLink;
        HyperLink newLink;

        /// <summary>
        /// An empty default leaves the image with no URL.
        /// </summary>
        private string _addTranslatedImageUrl = string.Empty;
        /// <summary>
        /// Gets or sets the absolute or relative url for the image displayed for the Add Translation button.
        /// </summary>
        [Category("Appearance"), DefaultValue(""), Bindable(true)]
        public string AddTranslatedImageUrl
        {
            get
            {
                return this._addTranslatedImageUrl;
            }
            set
            {
                this._addTranslatedImageUrl = value;
            }
        }

        private string _newTranslationImageUrl = string.Empty;
        /// <summary>
        /// Gets or sets the absolute or relative url for the image displayed for the New Translation button.
        /// </summary>
        [Category("Appearance"), DefaultValue(""), Bindable(true)]
        public string NewTranslationImageUrl
        {
            get
            {
                return this._newTranslationImageUrl;
            }
            set
            {
                this._newTranslationImageUrl = value;
            }
        }


        #region baseclass function overrides

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            addLink = new HyperLink();
            addLink.NavigateUrl = "#";
            // The box's client ID is passed so the popup can be shown against this element.
            // Returning false keeps the "#" link from navigating.
            addLink.Attributes.Add("onclick", string.Format("ShowTranslationTokens('{0}'); return false;", this.ClientID));

            Image img = new Image();
            img.ImageUrl = AddTranslatedImageUrl;
            img.ImageAlign = ImageAlign.AbsMiddle;
            addLink.Controls.Add(img);

            newLink = new HyperLink();
            newLink.NavigateUrl = "#";
            newLink.Attributes.Add("onclick", string.Format("ShowNewTranslationToken('{0}'); return false;", this.ClientID));

            Image img2 = new Image();
            img2.ImageUrl = NewTranslationImageUrl;
            img2.ImageAlign = ImageAlign.AbsMiddle;
            newLink.Controls.Add(img2);

            // {0} is the application's virtual path prefix for the popup pages, and doubled braces
            // become literal braces in the script.
            string sc = String.Format(@"
						function ShowTranslationTokens(element)
						{{
							ShowGenericRadWindowByElement('{0}UserControls/Popups/frmInsertTranslatableToken.aspx', 350, 500, $get(element), null);
                        }}

						function ShowNewTranslationToken(element)
						{{
							ShowGenericRadWindowByElement('{0}UserControls/Popups/frmAddTranslatableString.aspx?mode=insert', 350, 500, $get(element), null);
						}}
						", WebPath.VirtualAppPath
           );
            // Keying by type plus "translatabletokens" means the functions are registered once per
            // page, however many boxes are present. Passing true wraps the code in script tags.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "translatabletokens", sc, true);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            // Non-breaking spaces keep the links visually apart from the box and from each other.
            writer.Write("&nbsp;");
            addLink.RenderControl(writer);
            writer.Write("&nbsp;");
            newLink.RenderControl(writer);
        }

        #endregion
    }
}
