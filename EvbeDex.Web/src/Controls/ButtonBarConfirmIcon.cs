/*
 * Renders a button-bar icon that asks for confirmation before posting back. Outside the designer
 * it writes the base icon and then two client functions named after the ClientID. The anchor calls
 * DoConfirmQuery_, which runs the before-postback script and opens the confirm window with
 * DoConfirm_ as its callback. DoConfirm_ performs the postback. SetMessage puts the message text
 * into a Literal inside an UpdatePanel, both located by the recursive FindControl.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
    // This control is used to allow the press of a button to trigger a confirmation modal popup dialog window
    public class ButtonBarConfirmIcon : ButtonBarIcon
    {
        protected override void Render(HtmlTextWriter output)
        {
            if (this.Site != null && this.Site.DesignMode == true)
            {
                // The ResourceID may start with "buttonbar_" so we strip this off for display
                string res = this.ResourceIDGlobal;
                // Example: "buttonbar_Save" displays as "Save", while a bare "buttonbar_" stays
                // unchanged because at least one character must follow the prefix.
                if (res.StartsWithInvariant("buttonbar_") && res.Length > "buttonbar_".Length)
                    res = res.Substring("buttonbar_".Length);
                // Render nice in the designer
                output.Write("<div style='border: dotted 1px gray; background-color: silver; margin: 2px; padding: 2px;'>[" + this.ID + "]<br/>" + res + "</div>");
                return;
            }
            // For ClientID "bar_del" this yields "<JavascriptBeforePostback>;
            // ShowGenericConfirmWindow(DoConfirm_bar_del);", so the extra script runs before the
            // dialog opens.
            string confirmQueryBody = string.Format("{1}; ShowGenericConfirmWindow({0});", "DoConfirm_" + this.ClientID, JavascriptBeforePostback);
            base.Render(output);
            // Client-side script that asks for confirmation and then posts back.
            output.Write(@"<script type='text/javascript'>
						function DoConfirmQuery_{0}()
						{{
							{2};
						}}
						function DoConfirm_{0}() {{ {1}; }}
					</script>", this.ClientID, Page.ClientScript.GetPostBackEventReference(this, ""), confirmQueryBody);
        }


        /// <summary>
        /// Returns only the function name, or an empty string while the control is hidden;
        /// GetBeginAnchorTag adds the call parentheses.
        /// </summary>
        public string GetJavascriptCommand()
        {
            if (!this.Visible) return "";
            return "DoConfirmQuery_" + this.ClientID;
        }
 
        protected override string GetBeginAnchorTag(int tabindex)
        {
            return string.Format(@"<a class=""ButtonBarAnchor"" href=""#"" tabindex='{1}' onclick=""{0}(); return false;"">", this.GetJavascriptCommand(), tabindex);
        }

        public string ConfirmMessage
        {
            set
            {
                SetMessage(value);
            }
        }
        public string ConfirmMessageResourceIDPage
        {
            set
            {
                SetMessage(GetPageString(value));
            }
        }
        /// <summary>
        /// The key is the page's base type full name, then "_", then the value; unlike the edit
        /// icon's lookup, no namespace prefix is stripped.
        /// </summary>
        private string GetPageString(string value)
        {
            string pn = this.Page.GetType().BaseType.ToString();
            return EvbeDex.Common.ResourceManager.GetGlobalResourceString(pn + "_" + value, pn + "_");
        }
        /// <summary>
        /// Expects both controls to exist on the page. Update() re-renders the panel on an
        /// asynchronous postback so the new text reaches the browser.
        /// </summary>
        public void SetMessage(string message)
        {
            var up = this.FindControl<UpdatePanel>("ConfirmMessageUpdatePanel");
            var lite = FindControl<Literal>(up, "ConfirmLiteral");
            lite.Text = message;
            up.Update();
        }
        public T FindControl<T>(string id) where T : Control
        {
            return FindControl<T>(Page, id);
        }
        /// <summary>
        /// Searches depth-first by ClientID: a T matches when its ClientID equals id ignoring case
        /// or ends with "_" + id, e.g. "ctl00_Main_ConfirmLiteral". Children are searched only
        /// under controls that are not T, and null means no match.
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
                        if (found != null && (string.Compare(id, found.ClientID, true) == 0 || found.ClientID.EndsWith("_" + id)))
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
