/*
 * Renders a button-bar icon that opens the grid row the user has selected. Render writes the base
 * icon and registers a startup script defining DoEdit_{ClientID}, which the anchor's onclick
 * calls. That script asks the grid named by HyperGridControl for the selected row's URL and
 * navigates according to NavigateTarget. Without a URL it shows a no-selection or edit-error
 * message. Message texts come from resource IDs kept in view state, where a leading '$' selects a
 * page-scoped resource, and fall back to global defaults when the ID is empty.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using EvbeDex.HyperControls;

namespace EvbeDex.Web.Controls
{
    // This control is used to allow the press of a button to enable edititing
    public class ButtonBarEditIcon : ButtonBarIcon
    {
        public static IHideDeleteBoxProvider HideDeleteBoxProvider;

        [Category("Appearance")]
        [Bindable(true)]
        [DefaultValue("")]
        public string EditErrorTextResourceID
        {
            get
            {
                // The first read stores an empty string, so the getter returns empty rather than
                // null unless null is assigned later.
                if (ViewState["ButtonBarEditIcon_EditErrorText"] == null) ViewState["ButtonBarEditIcon_EditErrorText"] = string.Empty;
                return (string)ViewState["ButtonBarEditIcon_EditErrorText"];
            }
            set { ViewState["ButtonBarEditIcon_EditErrorText"] = value; }
        }
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        public string EditErrorTextNoSelResourceID
        {
            get
            {
                if (ViewState["ButtonBarEditIcon_EditErrorTextNoSel"] == null) ViewState["ButtonBarEditIcon_EditErrorTextNoSel"] = string.Empty;
                return (string)ViewState["ButtonBarEditIcon_EditErrorTextNoSel"];
            }
            set { ViewState["ButtonBarEditIcon_EditErrorTextNoSel"] = value; }
        }

        public ButtonBarEditIcon()
        {
            ResourceIDGlobal = "@Edit";
        }

        protected override void Render(HtmlTextWriter output)
        {
            if (this.Site != null && this.Site.DesignMode == true)
            {
                // The ResourceID may start with "buttonbar_" so we strip this off for display
                string res = this.ResourceIDGlobal;
                if (res.StartsWithInvariant("buttonbar_") && res.Length > "buttonbar_".Length)
                    res = res.Substring("buttonbar_".Length);
                // Render nice in the designer
                output.Write("<div style='border: dotted 1px gray; background-color: silver; margin: 2px; padding: 2px;'>[" + this.ID + "]<br/>" + res + "</div>");
                return;
            }
            base.Render(output);
            // An empty ID uses the global "@EditErrorText"; otherwise GetEditErrorText resolves
            // it, e.g. "$Locked" becomes the page resource "Locked".
            string editError = (EditErrorTextResourceID.IsNullOrEmpty() ? ResourceManager.GetGlobalResourceString("@EditErrorText") : GetEditErrorText());
            string nosel = (EditErrorTextNoSelResourceID.IsNullOrEmpty() ? ResourceManager.GetGlobalResourceString("@NoItemSelected") : GetNoSelectText());
            string alert = "";
            // Only "false", compared case-insensitively after trimming, injects an early return
            // ahead of the alerts; null or any other value keeps them.
            if (ShowAlerts != null) alert = (ShowAlerts.ToLowerInvariant().Trim() == "false") ? "return;\r\n" : "";
            string navigate = "";
            // "_blank" opens the URL in a new window. "doubleclick" replays the grid's
            // double-click on the first selected row and ignores the URL. Anything else, including
            // null, navigates the current window.
            switch (NavigateTarget)
            {
                case "_blank":
                    navigate = @"window.open(url);";
                    break;
                case "doubleclick":
                    navigate = String.Format(@"var grid = {0}; var row = grid.GetSelectedRows()[0]; grid.DoDoubleClick(grid, row);", this.FindControl<HyperGrid>(HyperGridControl).ClientID);
                    break;
                default:
                    navigate = @"location.href = url;";
                    break;
            }
            // The script first checks that the grid exists and is initialized. A null URL shows
            // the no-selection text when no row is selected, and the general edit error otherwise.
            // Messages are escaped for use inside single quotes.
            nosel = HttpUtility.JavaScriptStringEncode(nosel);
            editError = HttpUtility.JavaScriptStringEncode(editError);
            // Placeholders: {0} is this ClientID, {1} the grid ClientID, {2} the navigation code
            // and {3} the optional early return; doubled braces come out of String.Format as
            // literal braces. Testing self.{1} makes a grid variable that was never declared
            // produce the no-selection alert instead of a script error.
            string script = "function DoEdit_{0}() {{ \r\n\tif(self.{1} == null || !self.{1}.InitializeGrid) return ShowAlertWindow('" + nosel + "');\r\n\tif ({1}.GetUrlForSelectedRow == null) return; \r\n\tvar url = {1}.GetUrlForSelectedRow(); \r\n\tif (url != null) {{ {2} }}\r\n\telse {{ \r\n\t\t{3}if ({1}.GetSelectedRows().length == 0) ShowAlertWindow('" + nosel + "'); \r\n\t\telse ShowAlertWindow('" + editError + "'); \r\n\t}}\r\n}}\r\n";
            string curScript = String.Format(script, this.ClientID, this.FindControl<HyperGrid>(HyperGridControl).ClientID, navigate, alert);
            // The key is the type plus the ClientID, so each icon registers its script once per
            // page; true wraps it in script tags.
            ScriptManager.RegisterStartupScript(this, this.GetType(), this.ClientID, curScript, true);
        }
        /// <summary>
        /// Needs a non-empty ID, which Render checks first. A leading '$' is stripped and the rest
        /// is looked up as a page resource; anything else is a global resource.
        /// </summary>
        protected string GetEditErrorText()
        {
            if (EditErrorTextResourceID[0] == '$')
                return PageString(EditErrorTextResourceID.Substring(1));
            else
                return EvbeDex.Common.ResourceManager.GetGlobalResourceString(EditErrorTextResourceID);
        }
        /// <summary>
        /// Follows the same '$' rule as GetEditErrorText for the no-selection message.
        /// </summary>
        protected string GetNoSelectText()
        {
            if (EditErrorTextNoSelResourceID[0] == '$')
                return PageString(EditErrorTextNoSelResourceID.Substring(1));
            else
                return EvbeDex.Common.ResourceManager.GetGlobalResourceString(EditErrorTextNoSelResourceID);
        }
        /// <summary>
        /// Builds "{page}_{resourceId}", where page is the base type full name with
        /// ButtonBarIcon.BaseNamespace removed when it is a prefix. Example: BaseNamespace "A." and
        /// page type "A.Settings" with resourceId "Locked" give "Settings_Locked".
        /// </summary>
        private string PageString(string resourceId)
        {
            string BaseNamespace = ButtonBarIcon.BaseNamespace;
            var pn = this.Page.GetType().BaseType.ToString();
            if (pn.StartsWith(BaseNamespace))
                pn = pn.Substring(BaseNamespace.Length);
            return ResourceManager.GetGlobalResourceString(string.Format("{0}_{1}", pn, resourceId), string.Format("{0}_", pn));
        }


        [Bindable(true)]
        [DefaultValue("")]
        [Category("Appearance")]
        public string HyperGridControl
        {
            // Server ID of the grid, resolved through FindControl during Render; null until set.
            get { return (string)ViewState["HyperGridControl"]; }
            set
            {
                ViewState["HyperGridControl"] = value;
            }
        }
        [Category("Appearance"), DefaultValue(""), Bindable(true)]
        public string ShowAlerts
        {
            get { return (string)ViewState["ShowAlerts"]; }
            set
            {
                ViewState["ShowAlerts"] = value;
            }
        }
        /// <summary>
        /// Unlike the confirm icon, this returns the name even when the control is hidden.
        /// </summary>
        public string GetJavascriptCommand()
        {
            return "DoEdit_" + this.ClientID;
        }

        protected override string GetBeginAnchorTag(int tabindex)
        {
            return string.Format(@"<a class=""ButtonBarAnchor"" href=""#"" tabindex='{1}' onclick=""{0}(); return false;"">", this.GetJavascriptCommand(), tabindex);
        }
        public T FindControl<T>(string id) where T : Control
        {
            return FindControl<T>(Page, id);
        }
        /// <summary>
        /// Uses the same ClientID search as the confirm icon: an exact case-insensitive match or a
        /// "_" + id suffix. It descends only into controls that are not T and returns the first
        /// match or null.
        /// </summary>
        public static T FindControl<T>(Control startingControl, string id) where T : Control
        {
            T found = null;
            int controlCount = startingControl.Controls.Count;

            if (controlCount > 0)
            {
                for (int i = 0; i < controlCount; i++)
                {
                    Control tc = startingControl.Controls[i];
                    if (tc is T)
                    {
                        found = startingControl.Controls[i] as T;
                        if (string.Compare(id, found.ClientID, true) == 0 || found.ClientID.EndsWith("_" + id))
                            break;       // Found it
                        else
                            found = null;
                    }
                    else
                    {
                        found = FindControl<T>(tc, id);
                        if (found != null) break;       // Found it
                    }
                }
            }
            return found;
        }
    }
}
