using System.Text;
using System.Web.UI;

namespace EvbeDex.Web.Controls
{
    /// <summary>
    /// This control emits a client script block when it is rendered. 
    /// The appropriate script block mechanism is used based on whether an "<see cref="T:System.Web.UI.UpdatePanel"></see>" 
    /// is rendering.
    /// </summary>
    public class ScriptBlock : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
            ScriptManager sm = ScriptManager.GetCurrent(Page);

            if (sm != null && sm.IsInAsyncPostBack)
            {
                // If we are in an async postback, ScriptManager.RegisterClientScriptBlock
                // must be used to emit our script. To use ScriptManager, we have to first
                // render our content to a string.
                StringBuilder sb = new StringBuilder();
                // The children are rendered into a string so the markup can be handed to
                // ScriptManager; writing to the writer during a partial update would not reach the
                // client.
                base.Render(new HtmlTextWriter(new System.IO.StringWriter(sb)));

                string scriptBlockContent = sb.ToString();

                // Now, render our scriptblock.
                ScriptManager.RegisterClientScriptBlock(this, typeof(ScriptBlock),
                    UniqueID, scriptBlockContent, false);
            }
            else
            {
                // If we aren't in an async postback, we just use the normal Control.Render method.
                base.Render(writer);
            }
        }
    }

}
