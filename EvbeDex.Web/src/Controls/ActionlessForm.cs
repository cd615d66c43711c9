/*
 * Writes the form's own attributes. When the request's context items hold an "HTTP_X_REWRITE_URL"
 * entry, only enctype, id, method, name and target are written and action is left out, so the
 * browser posts back to whatever URL it is showing; otherwise the standard HtmlForm rendering
 * runs.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
    /// <summary>
    /// Renders a form without an action attribute
    /// </summary>
    public class ActionlessForm : HtmlForm
    {
        #region Protected Functions

        protected override void RenderAttributes(HtmlTextWriter writer)
        {
            // Any non-null value under this key switches to the reduced attribute set; the value
            // itself is never read.
            if (HttpContext.Current.Items["HTTP_X_REWRITE_URL"] == null)
            {
                base.RenderAttributes(writer);
                return;
            }
            else
            {

                this.Attributes.Add("enctype", this.Enctype);
                this.Attributes.Add("id", this.ClientID);
                this.Attributes.Add("method", this.Method);
                this.Attributes.Add("name", this.Name);
                this.Attributes.Add("target", this.Target);

                // Writes every attribute in the collection, so attributes set elsewhere on the
                // form are written as well.
                this.Attributes.Render(writer);
            }
        }

        #endregion Protected Functions
    }
}
