using System;
using System.Web.UI;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// Registers startup script and script includes through the page's ScriptManager when it has one, so that the
    /// script also reaches partial (update panel) renders, and through the page's
    /// ClientScriptManager otherwise.
    /// </summary>
    public class ClientScriptProxy
    {
        private static readonly ClientScriptProxy current = new ClientScriptProxy();

        public static ClientScriptProxy Current
        {
            get { return current; }
        }

        public void RegisterStartupScript(Control control, Type type, string key, string script, bool addScriptTags)
        {
            if (ScriptManager.GetCurrent(control.Page) != null)
                ScriptManager.RegisterStartupScript(control, type, key, script, addScriptTags);
            else
                control.Page.ClientScript.RegisterStartupScript(type, key, script, addScriptTags);
        }

        public void RegisterClientScriptInclude(Control control, Type type, string key, string url)
        {
            if (ScriptManager.GetCurrent(control.Page) != null)
                ScriptManager.RegisterClientScriptInclude(control, type, key, url);
            else
                control.Page.ClientScript.RegisterClientScriptInclude(type, key, url);
        }
    }
}
