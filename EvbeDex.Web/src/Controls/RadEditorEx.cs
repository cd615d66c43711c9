/*
 * Extends the Telerik editor with a toolbar dropdown of insertable variables and a
 * language-translation dropdown. OnInit applies defaults and points client commands at
 * RadEditorClientCommand. OnLoad registers that script. On the first request only, OnLoad raises
 * SetupVariables so the page can fill Variables, then adds the dropdown sorted by display text. A
 * translation dropdown is added only when more than one culture is listed. In the browser, picking
 * a variable pastes its key, and picking a language translates the selection, or the whole
 * content, through the Google language API. ShowVariables builds the variables dropdown on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.ComponentModel;
using EvbeDex.Common;
using Telerik.Web.UI;
using System.Globalization;

namespace EvbeDex.Web.Controls
{
	public class RadEditorEx : RadEditor
	{
        /// <summary>
        /// Maps the HTML that gets inserted (key) to the text shown in the dropdown (value).
        /// </summary>
        public Dictionary<string, string> Variables { get; set; }
        public string VariablesDropDownWidth { get; set; }
        public string VariablesPopupWidth { get; set; }
        public string VariablesPopupHeight { get; set; }

        public bool HideVariablesDropDown
        {
            get
            {
                // A missing entry reads as false and is stored, so later reads find a value.
                if (ViewState["RadEditorEx_HideVariablesDropDown"] == null)
                {
                    ViewState["RadEditorEx_HideVariablesDropDown"] = false;
                }
                return (bool)ViewState["RadEditorEx_HideVariablesDropDown"];
            }
            set
            {
                ViewState["RadEditorEx_HideVariablesDropDown"] = value;
            }
        }

        public bool VariablesSetup
        {
            get
            {
                // While this is true, SetupVariables is not raised again.
                if (ViewState["RadEditorEx_VariablesSetup"] == null)
                {
                    ViewState["RadEditorEx_VariablesSetup"] = false;
                }
                return (bool)ViewState["RadEditorEx_VariablesSetup"];
            }
            set
            {
                ViewState["RadEditorEx_VariablesSetup"] = value;
            }
        }

        public event EventHandler SetupVariables;


        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Variables is rebuilt empty on every request and is not kept across postbacks.
            Variables = new Dictionary<string, string>();

            if (String.IsNullOrEmpty(VariablesDropDownWidth))
                VariablesDropDownWidth = "100px";

            if (String.IsNullOrEmpty(VariablesPopupHeight))
                VariablesPopupHeight = "100px";

            if (String.IsNullOrEmpty(VariablesPopupWidth))
                VariablesPopupWidth = "150px";

            // This name must match the function emitted by EmitVariablesHandlerJavascript.
            OnClientCommandExecuting = "RadEditorClientCommand";

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The script is registered on every request, postbacks included, because the client
            // handler is needed whenever the editor renders.
            EmitVariablesHandlerJavascript();

            variableDropdown = new EditorDropDown("VariableDropDown");
            variableDropdown.Text = EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Variables");

            // Tools are added only on the first request; postbacks add nothing here.
            if (!Page.IsPostBack)
            {
                if (!HideVariablesDropDown)
                {
                    if (SetupVariables != null && !VariablesSetup)
                    {
                        SetupVariables(this, e);
                    }
                    // With no variables, no tool group is created and the dropdown is never added.
                    if (Variables.Count > 0)
                    {
                        EditorToolGroup group1 = new EditorToolGroup();
                        Tools.Add(group1);
                        variableDropdown.Attributes["width"] = VariablesDropDownWidth;
                        variableDropdown.Attributes["popupwidth"] = VariablesPopupWidth;
                        variableDropdown.Attributes["popupheight"] = VariablesPopupHeight;
                        group1.Tools.Add(variableDropdown);

                        // Order the variables by their display names naturally so that the dropdown is user friendly
                        Variables = Variables.OrderBy(v => v.Value).ToDictionary(v => v.Key, v => v.Value);

                        // Each item shows the display text and carries the key as its value. For
                        // example, {"{D}":"Date","{N}":"Name"} lists "Date" then "Name", and
                        // choosing "Date" pastes "{D}".
                        foreach (var item in Variables)
                            variableDropdown.Items.Add(item.Value, item.Key);

                        // HideVariablesDropDown is false on this path, so this makes the dropdown
                        // visible.
                        variableDropdown.Visible = !HideVariablesDropDown;
                    }
                }
                else
                    variableDropdown.Visible = false;

                if (EnableTranslation)
                {
                    // Translation needs at least two cultures; with zero or one, no translate tool
                    // is added.
                    if (TranslationCultures.Count > 1)
                    {
                        EditorToolGroup group2 = new EditorToolGroup();
                        Tools.Add(group2);
                        EditorDropDown translateTool = new EditorDropDown("TranslateTool");
                        translateTool.Text = "Google Translate";
                        translateTool.Attributes["width"] = "130";
                        translateTool.Attributes["itemsperrow"] = "1";
                        translateTool.Attributes["popupwidth"] = "160px";
                        translateTool.Attributes["popupheight"] = "100px";
                        group2.Tools.Add(translateTool);
                        foreach (CultureInfo culture in TranslationCultures)
                            translateTool.Items.Add(new EditorDropDownItem(culture.DisplayName, culture.TwoLetterISOLanguageName));
                    }
                }
            }
        }

        private void EmitVariablesHandlerJavascript()
        {
            // Cancelling the event stops the editor from running its own handling of these custom
            // tool names. For translation, trimmed selected HTML is used; if it is empty, the
            // whole document is translated and then replaced instead of pasted.
            string javascript = @"
			function RadEditorClientCommand(sender, eventArgs) {
				var name = eventArgs.get_name();
				var val = eventArgs.get_value();
				if (name == 'VariableDropDown') {
					sender.pasteHtml(val);
					eventArgs.set_cancel(true);
				}
                else if (name == 'TranslateTool') {
                    var language = val;
                    var tool = sender.getToolByName('TranslateTool');
                    var hasSelection = true;
                    var html = sender.getSelectionHtml().trim();
                    if (!html)
                    {
                        html = sender.get_html(true); 
                        hasSelection = false;
                    }
                    google.language.translate(html, """", language, function(result) 
                    {
                        if (!result.error) 
                        {
                           currentSelectedHtml = result.translation;
                           if (hasSelection) sender.pasteHtml(currentSelectedHtml);
                           else sender.set_html(currentSelectedHtml);
                         }
                    });
                    eventArgs.set_cancel(true); 
                }
			}";
            if (EnableTranslation)
            {
                if (TranslationCultures.Count > 1)
                {
                    // The API is loaded over the same scheme as the page.
                    string scheme = HttpContext.Current.Request.IsSecureConnection ? "https" : "http";
                    // The "GoogleLanguages" key keeps this include from being registered twice on
                    // one page.
                    ScriptManager.RegisterClientScriptBlock(Page, GetType(), "GoogleLanguages", @"<script type=""text/javascript"" src=""" + scheme + @"://www.google.com/jsapi""></script><script type=""text/javascript"">google.load(""language"", ""1"");</script>", false);
                }
            }
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "HandleVariablesDropdown", javascript, true);
        }

        EditorDropDown variableDropdown;
        /// <summary>
        /// True by default; the translate tool still also requires more than one culture.
        /// </summary>
        public bool EnableTranslation = true;
        public List<CultureInfo> TranslationCultures = new List<CultureInfo>();

        /// <summary>
        /// Makes the variables dropdown visible and adds the variables in the property to it in a new tool group.
        /// </summary>
        public void ShowVariables()
        {
            // This may run before OnLoad has created the dropdown.
            if (variableDropdown == null)
            {
                variableDropdown = new EditorDropDown("VariableDropDown");
                variableDropdown.Text = EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Variables");
            }
            variableDropdown.Visible = true;

            // Unlike OnLoad, this ignores IsPostBack and HideVariablesDropDown.
            if (SetupVariables != null && !VariablesSetup)
            {
                SetupVariables(this, EventArgs.Empty);
            }
            if (Variables.Count > 0)
            {
                // Each call adds another tool group.
                EditorToolGroup group1 = new EditorToolGroup();
                Tools.Add(group1);
                variableDropdown.Attributes["width"] = VariablesDropDownWidth;
                variableDropdown.Attributes["popupwidth"] = VariablesPopupWidth;
                variableDropdown.Attributes["popupheight"] = VariablesPopupHeight;
                group1.Tools.Add(variableDropdown);

                // Order the variables by their display names naturally so that the dropdown is user friendly
                Variables = Variables.OrderBy(v => v.Value).ToDictionary(v => v.Key, v => v.Value);

                foreach (var item in Variables)
                    variableDropdown.Items.Add(item.Value, item.Key);
            }
        }
    }
}
