/*
 * Label whose text is kept in view state, replaced by its translation just before rendering, and
 * written out as it is.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
namespace BridaNix.MRS.UserControls
{
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:TranslatedLabel runat=server></{0}:TranslatedLabel>")]
    public class TranslatedLabel : Label
    {
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        [Localizable(true)]
        public string Text
        {
            get
            {
                // An unset entry reads as an empty string, not null.
                String s = (String)ViewState["Text"];
                return ((s == null) ? String.Empty : s);
            }

            set
            {
                ViewState["Text"] = value;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            // The translation is written back into Text, so view state keeps the translated text
            // for the next request.
            Text = BridaNix.HelperClasses.Translation.TranslationHelper.GetTranslation(Text);
            base.OnPreRender(e);
        }

        protected override void RenderContents(HtmlTextWriter output)
        {
            output.Write(Text);
        }
    }
}
