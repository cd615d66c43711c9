/*
 * A web part that, after its own child controls, writes the content page's result message inside a
 * cTipTextWrapper div.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace BridaNix.MRS.Main.WebParts
{
    public class TipTextPanel : WebPart
    {
        /// <summary>
        /// Mono's WebPart leaves Direction unimplemented (it throws when the part's tag is
        /// written); the part keeps the page's direction.
        /// </summary>
        public override ContentDirection Direction { get { return ContentDirection.NotSet; } set { } }

        protected BridaNix.MRS.HelperClasses.CustomPage cp;

        protected override void OnLoad(EventArgs e)
        {
            // cp stays null when the page is not a CustomPage, and then nothing extra is rendered.
            cp = this.Page as BridaNix.MRS.HelperClasses.CustomPage;
            base.OnLoad(e);
        }
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            // Children render first, so the message always follows them.
            base.RenderChildren(writer);
            if (cp != null)
            {
                // Messages are trimmed only for this test, so whitespace-only text counts as
                // empty. Failure wins over success: failure "  " with success "Saved" writes the
                // success div.
                if ((cp.ResultFailure.Trim().Length > 0 || cp.ResultSuccess.Trim().Length > 0))
                {
                    writer.Write("<div class='cTipTextWrapper'>");
                    if (cp.ResultFailure.Trim().Length > 0)
                    {
                        writer.Write("<div class='cTipTextFailure'>");
                        writer.Write(cp.ResultFailure);
                        writer.Write("</div>");
                    }
                    else if (cp.ResultSuccess.Trim().Length > 0)
                    {
                        writer.Write("<div class='cTipTextSuccess'>");
                        writer.Write(cp.ResultSuccess);
                        writer.Write("</div>");
                    }

                    writer.Write("</div>");
                }
            }
        }
    }
}
