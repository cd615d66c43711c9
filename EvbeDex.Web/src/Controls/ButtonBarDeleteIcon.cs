using System;
using System.Web.UI;
using EvbeDex.Common;
using EvbeDex.HyperControls;
using System.Web;
using System.ComponentModel;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Button Bar Delete Icon provides functionality for a button bar that dispays an image
    /// of a trash can.
	/// </summary>
	/// <example>
	/// Example Usage
	/// <pre>
	/// &lt;ST:ButtonBarDeleteIcon
    ///		Src="DeleteIcon.gif"
    ///		HyperGridControl="HyperGrid1"
    ///		DontShowAgainKey="Address"
    ///		Text="Delete Address|Delete Addresses"
    ///		ResourceIDGlobal="ButtonBarDeleteResource"
    ///		ConfirmResourceIDGlobal="DeleteConfirmResource" /&gt;
    /// </pre>
	/// </example>
    public class ButtonBarDeleteIcon : ButtonBarIcon
    {
        /// <summary>
        /// Default constructor that sets the ResourceID to @Delete
        /// </summary>
        public ButtonBarDeleteIcon()
        {
            ResourceIDGlobal = "@Delete";
        }

        /// <summary>
        /// Renders the contents of the Button Bar Delete Icon control.
        /// </summary>
        /// <param name="output">The HtmlTextWriter object that receives the server control content.</param>
        protected override void Render(HtmlTextWriter output)
        {
            // Hack to get the designer to work since you can't tell if we're in delegate mode.
            if (Site != null && Site.DesignMode)
            {
                // In the designer, a placeholder showing the ID and the resource key, without the
                // "buttonbar_" prefix, is drawn instead of the real output.
                string text_ = ResourceIDGlobal;
                if (text_.StartsWithInvariant("buttonbar_") && text_.Length > "buttonbar_".Length)
                    text_ = text_.Substring("buttonbar_".Length);
                output.Write("<div style='border: dotted 1px gray; background-color: silver; margin: 2px; padding: 2px;'>[" + ID + "]<br/>" + text_ + "</div>");
                return;
            }
            
            string text = HttpUtility.JavaScriptStringEncode(ResourceManager.GetGlobalResourceString("@NoItemSelected"));
            // Placeholders: {0} is the confirm text, {1} the grid client ID, {2} the
            // don't-show-again key, {3} the delete function, {4} the optional pre-postback script
            // and {5} an optional single-row shortcut. The alert text is escaped for the quotes.
            string confirmJS = "\r\n\tif (!self.{1}) return ShowAlertWindow('" + text + "');\r\n\t{4}var count = {1}.GetSelectedRowCount ? {1}.GetSelectedRowCount() : {1}.GetSelectedRows().length;\r\n\tif (count == 0) return ShowAlertWindow('" + text + "');\r\n\t{5}else parent.ShowConfirmRadWindow('{0}',count,'{2}',{3});";
            // This throws if HyperGridControl names no HyperGrid on the page, because FindControl
            // returns null.
            string js = string.Format(confirmJS, 
                ResourceManager.GetGlobalResourceString(this.ConfirmResourceIDGlobal),
                FindControl<HyperGrid>(HyperGridControl).ClientID,
                this.DontShowAgainKey,
                "DoDelete_" + ClientID,
                JavascriptBeforePostback.HasValue() ? (JavascriptBeforePostback + ";\r\n") : "",
                ShowConfirmForSingleDeletion ? "" : ("else if (count == 1) DoDelete_" + ClientID + "();\r\n"));
            base.Render(output);

            // DoDeleteQuery_ID runs the checks and confirmation, and DoDelete_ID posts back to
            // this control with an empty argument.
            string js2 = string.Format("function DoDeleteQuery_{0}() {{ {2}\r\n}}\r\nfunction DoDelete_{0}() {{ {1}; }}\r\n", ClientID, Page.ClientScript.GetPostBackEventReference(this, ""), js);

            ScriptManager.RegisterStartupScript(this, this.GetType(), ClientID, js2, true);
        }

		/// <summary>
		/// Provides the path to the confirm global resource for the item being deleted.
		/// </summary>
		[DefaultValue("@GenericDelete"), Bindable(true), Category("Appearance")]
        public string ConfirmResourceIDGlobal
        {
            get
            {
                string val = (string)this.ViewState["ConfirmResourceIDGlobal"];
                if (val == null)
                    return "@GenericDelete";
                return val; 
            }
            set { this.ViewState["ConfirmResourceIDGlobal"] = value; }
        }

		public static IHideDeleteBoxProvider HideDeleteBoxProvider;
		/// <summary>
		/// Indicates if just one single item is selected, should we prompt to ask if they want
		/// to delete the item?
		/// </summary>
        public bool ShowConfirmForSingleDeletion = true;

		/// <summary>
		/// Specifies the HyperGrid user control that will need to be processed for this
		/// control which will display a confirmation dialog if the user wants to delete more than one row.
		/// </summary>
		[Bindable(true), DefaultValue(""), Category("Appearance")]
        public string HyperGridControl
        {
            get { return (string)ViewState["HyperGridControl"]; }
            set { ViewState["HyperGridControl"] = value; }
        }

		/// <summary>
		/// Specifies the key that is used to store if the user doesn't want to see
		///	the confirm delete box again.  This key is only used if the user checks
		///	the "do not show this message again" checkbox.
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue("Generic")]
        public string DontShowAgainKey 
        {
            get
            {
                string val = (string)this.ViewState["DontShowAgainKey"];
                if (val == null)
                    return "Generic";
                return val;
            }
            set { ViewState["DontShowAgainKey"] = value; }
        }

		/// <summary>
		/// Creates a reference to javascript that will check for the button to be enabled
		/// and for rows to be selected.
		/// </summary>
		/// <returns>
		/// Returns a string that is the reference to the javascript function that was created
		/// when control was rendered.
		/// </returns>
        public string GetJavascriptCommand()
        {
            // A hidden control is never rendered, so its script functions do not exist and an
            // empty name is returned.
            if (!Visible) return "";
            return "DoDeleteQuery_" + ClientID;
        }

		/// <summary>
		/// Provides a reference to the javascript function that will perform the delete.
		/// </summary>
		/// <returns>
		/// Returns a string of the javascript function to perform the delete.
		/// </returns>
		public string GetQuerylessJavascriptCommand()
		{
			if (!Visible) return "";
			return "DoDelete_" + ClientID;
		}

		/// <summary>
		/// Specifies the HTML that will create the anchor tag for this item.
		/// </summary>
		/// <param name="tabindex">The tab index which specifies the order in which this button will be selected.</param>
		/// <returns>
		/// Returns a string of the HTML that will represent the anchor tag which is part of the button.
		/// </returns>
        protected override string GetBeginAnchorTag(int tabindex)
        {
			return String.Format("<a class=\"ButtonBarAnchor\" href=\"#\" tabindex='{1}' onclick=\"{0}(); return false;\">", GetJavascriptCommand(), tabindex);
        }

        public T FindControl<T>(string id) where T : Control
        {
            return FindControl<T>(Page, id);
        }

        public static T FindControl<T>(Control startingControl, string id) where T : Control
        {
            T foundControl = null;
            int controlCount = startingControl.Controls.Count;
            if (controlCount > 0)
            {
                for (int i = 0; i < controlCount; i++)
                {
                    Control control = startingControl.Controls[i];
                    if (control is T)
                    {
                        foundControl = startingControl.Controls[i] as T;
                        // A control matches when its ClientID equals id, ignoring case, or ends
                        // with "_" plus id. The search is depth first, and children of a
                        // matching-type control that fails the test are not searched.
                        if (String.Compare(id, foundControl.ClientID, true) == 0 || foundControl.ClientID.EndsWith("_" + id))
                            break;
                        else
                            foundControl = null;
                    }
                    else
                    {
                        foundControl = FindControl<T>(control, id);
                        if (foundControl != null)
                            break;
                    }
                }
            }
            return foundControl;
        }
    }
}
