/*
 * Renders a button-bar icon whose link runs a generated client function. That function checks the
 * selected rows of a grid, which is located by ID. It alerts when zero or several rows are
 * selected, and otherwise posts back through this control. In the designer it draws a placeholder
 * box showing the control ID and its resource ID instead. The grid is found by a recursive search
 * from the page. GetJavascriptCommand supplies the one function name that both the emitted script
 * and the anchor tag use.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Permissions;
using System.ComponentModel.Design;
using EvbeDex.Common;
using EvbeDex.HyperControls;

namespace EvbeDex.Web.Controls
{
	public class ButtonBarActionIcon : ButtonBarIcon
	{
		#region Properties
		[Bindable(true),
		Category("Appearance"),
		DefaultValue("")]
		public string HyperGridControl
		{
			get
			{
				// No ViewState entry yet gives null, because casting a missing entry to string
				// yields null.
				return (string)ViewState["HyperGridControl"];
			}
			set
			{
				ViewState["HyperGridControl"] = value;
			}
		}

		[Bindable(true),
		DefaultValue(""),
		Category("Appearance")]
		public string ShowAlerts
		{
			get
			{
				return (string)ViewState["ShowAlerts"];
			}
			set
			{
				ViewState["ShowAlerts"] = value;
			}
		}
		#endregion

		#region Functions


		protected override void Render(HtmlTextWriter output)
		{
			base.Render(output);
			// Site is set only when the control is hosted by a designer, so this branch never runs
			// during a real request.
			if (this.Site != null && this.Site.DesignMode)
			{
				string resourceId = this.ResourceIDGlobal;
				// The prefix is stripped only when text follows it: "buttonbar_edit" becomes
				// "edit", while "buttonbar_" on its own is kept unchanged.
				if (resourceId.StartsWithInvariant("buttonbar_") && resourceId.Length > "buttonbar_".Length)
				{
					resourceId = resourceId.Substring("buttonbar_".Length);
				}
				output.Write("<div style='border: dotted 1px gray; background-color: silver; margin: 2px; padding: 2px;'>[" + this.ID + "]<br/>" + resourceId + "</div>");
				return;
			}
			// This is a composite format string, so literal braces are doubled. {0} is this
			// control's ClientID, which makes the function name unique per icon. {1} is the grid's
			// ClientID and {2} is the postback call. The alert texts are JavaScript-encoded so
			// that quotes cannot end the string literal.
			output.Write("\r\n                    <script type='text/javascript'>" +
						   "\r\n\t                    function DoEdit_{0}() " +
						   "\r\n\t                    {{ " +
						   "\r\n\t\t                    if (self.{1} == null || {1}.GetUrlForSelectedRow == null) return; " +
						   "\r\n\t\t\t                var rows = {1}.GetSelectedRows();" +
						   "\r\n\t\t\t\t\t\t\tif (rows.length == 0) ShowAlertWindow('" + HttpUtility.JavaScriptStringEncode(ResourceManager.GetGlobalResourceString("@EditNoSelectionErrorText")) + "'); " +
						   "\r\n\t\t\t                else if (rows.length > 1) ShowAlertWindow('" + HttpUtility.JavaScriptStringEncode(ResourceManager.GetGlobalResourceString("@EditErrorText")) + "'); " +
						   "\r\n\t\t\t\t\t\t\telse {2}" +
						   "\r\n\t                    }}" +
						   "\r\n                    </script>",
									 ClientID,
									 FindControl<HyperGrid>(HyperGridControl).ClientID,
									 Page.ClientScript.GetPostBackEventReference(this, ""));
		}

		/// <summary>
		/// Builds the key "&lt;page&gt;_&lt;resourceId&gt;" from the code-behind type name, which
		/// is the base type of the runtime page class, minus the base namespace. For example, with
		/// base namespace "A.B." and page "A.B.Users", resourceId "x" gives "Users_x".
		/// </summary>
		private string PageString(string resourceId)
		{
			string baseNS = ButtonBarIcon.BaseNamespace;
			string pageName = Page.GetType().BaseType.ToString();
			if (pageName.StartsWith(baseNS))
			{
				pageName = pageName.Substring(baseNS.Length);
			}
			return ResourceManager.GetGlobalResourceString(String.Format("{0}_{1}", pageName, resourceId), String.Format("{0}_", pageName));
		}

		public string GetJavascriptCommand()
		{
			return "DoEdit_" + ClientID;
		}


		protected override string GetBeginAnchorTag(int tabindex)
		{
			// Returning false stops the browser from following href="#".
			return String.Format(@"<a class=""ButtonBarAnchor"" href=""#"" tabindex='{1}' onclick=""{0}(); return false;"">", GetJavascriptCommand(), tabindex);
		}

        /// <summary>
        /// Generic FindControl to add to controls
        /// </summary>
        /// <typeparam name="T">Control type to return</typeparam>
        /// <param name="id">ID of control</param>
        /// <returns>Control</returns>
        public T FindControl<T>(string id) where T : Control
        {
            // The search covers the whole page tree.
            return FindControl<T>(this.Page, id);
        }

        /// <summary>
        /// Recursively do FindControl
        /// </summary>
        /// <param name="startingControl">Parent control of children you are looking for</param>
        /// <param name="id">ID of the control</param>
        /// <returns>child control if found</returns>
        public static T FindControl<T>(Control startingControl, string id) where T : Control
        {
            // Children are visited depth-first and the first match is returned, or null if none
            // matches. A child of type T matches when its ClientID equals id ignoring case, or
            // ends with "_" + id (case-sensitive), e.g. "ctl00_Main_grid1" for "grid1". A T that
            // does not match is skipped, and its own children are not searched.
            T foundControl = default(T);
            int controlCount = startingControl.Controls.Count;
            if (controlCount > 0)
            {
                for (int i = 0; i < controlCount; i++)
                {
                    Control thisControl = startingControl.Controls[i];
                    if (thisControl is T)
                    {
                        foundControl = startingControl.Controls[i] as T;
                        if (String.Compare(id, foundControl.ClientID, true) == 0 || foundControl.ClientID.EndsWith("_" + id))
                        {
                            break;
                        }
                        else
                            foundControl = default(T);
                    }
                    else
                    {
                        foundControl = FindControl<T>(thisControl, id);
                        if (foundControl != null)
                            break;
                    }
                }
            }
            return foundControl;
        }

		#endregion

	}
}
