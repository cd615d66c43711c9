/*
 * Base page holding ViewState-backed titles and result messages for derived pages, plus a
 * validation pass over settings controls. ResultSuccess and ResultFailure exclude each other, so
 * setting one non-empty clears the other. ValidateSettings collects every BaseSetting in the page
 * tree and validates them in tree order. On the first failure it selects the tab page view
 * containing the control, focuses the control and sets ResultFailure.
 */
namespace EvbeDex.Web
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
    using EvbeDex.Common;
    using System.Collections.Generic;
    using Telerik.Web.UI;
    using EvbeDex.HyperControls;


	public class CustomPageBase : System.Web.UI.Page
	{
        /// <summary>
        /// Global resource keys in the same @-prefixed form that this class passes to
        /// ResourceManager.GetGlobalResourceString.
        /// </summary>
        protected const string GLOBAL_ProductName_Enterprise = "@ProductName_Enterprise";
        protected const string GLOBAL_ProductName_Professional = "@ProductName_Professional";
        protected const string GLOBAL_ProductName_Free = "@ProductName_Free";
        protected const string GLOBAL_ProductName_Short = "@ProductName_Short";
        protected const string GLOBAL_ProductName_LitePlus = "@ProductName_LitePlus";
        protected const string GLOBAL_ProductName_Lite = "@ProductName_Lite";

        private string skinPart = "";

		public CustomPageBase() : base()
		{	
        }

        /// <summary>
        /// Returns the ViewState-backed Title declared below, not the head element's title.
        /// </summary>
        public virtual string HTMLTitle
        {
            get
            {
                return Title;
            }
        }

        #region Custom properties

        public string SkinPart
        {
            get
            {
                return skinPart;
            }

            set
            {
                skinPart = value;
            }
        }

        #region AddHeadItem...
        /// <summary>
        /// Appends raw markup to the head. The page needs a head with runat=server; otherwise
        /// Header is null and this call throws.
        /// </summary>
        public void AddHeadItem(string newHeaderLine)
        {
            Header.Controls.Add(new LiteralControl(newHeaderLine));
        }
        #endregion
        public string PageTitle
        {
            get
            {
                object o = ViewState["___PageTitle"];
                return (o == null ? string.Empty : (string)o);
            }

            set
            {
                ViewState["___PageTitle"] = value;
            }
        }                

        public string ResultSuccess
        {
            get
            {
                object o = ViewState["___ResultSuccess"];
                return (o == null ? string.Empty : (string)o);
            }

            // Values are trimmed. A null or whitespace value stores empty and leaves ResultFailure
            // untouched. Example: setting "  Saved " stores Saved and clears ResultFailure.
            set
            {
                if (null == value)
                {
                    ViewState["___ResultSuccess"] = string.Empty;
                    return;
                }

                ViewState["___ResultSuccess"] = value.Trim();

                if (value.Trim().Length > 0)
                    ViewState["___ResultFailure"] = string.Empty;
            }
        }

        public string ResultFailure
        {
            get
            {
                object o = ViewState["___ResultFailure"];
                return (o == null ? string.Empty : (string)o);
            }

            // Mirrors ResultSuccess: a non-empty trimmed value clears ResultSuccess.
            set
            {
                if (null == value)
                {
                    ViewState["___ResultFailure"] = string.Empty;
                    return;
                }

                ViewState["___ResultFailure"] = value.Trim();

                if (value.Trim().Length > 0)
                    ViewState["___ResultSuccess"] = string.Empty;
            }
        }

        /// <summary>
        /// The looked-up resource string is a format whose {0} receives the field name. Enum values
        /// not listed leave ResultFailure unchanged. Each assignment goes through ResultFailure, so
        /// it also clears ResultSuccess.
        /// </summary>
        public void SetFieldValidationFailure(string fieldFriendlyName, ValidationFailureType validationType)
        {
            switch (validationType)
            {
                case ValidationFailureType.NumberInvalidChars:
                    ResultFailure = string.Format(ResourceManager.GetGlobalResourceString("@ResultFailure_InvalidCharacters"), fieldFriendlyName);
                    break;

                case ValidationFailureType.CannotBeEmpty:
                    ResultFailure = string.Format(ResourceManager.GetGlobalResourceString("@ResultFailure_CannotBeEmpty"), fieldFriendlyName);
                    break;

                case ValidationFailureType.BadEmailAddress:
                    ResultFailure = string.Format(ResourceManager.GetGlobalResourceString("@ResultFailure_BadEmailAddress"), fieldFriendlyName);
                    break;

                case ValidationFailureType.NumberMustBeGreaterThanZero:
                    ResultFailure = string.Format(ResourceManager.GetGlobalResourceString("@ResultFailure_NumberMustBeGreaterThanZero"), fieldFriendlyName);
                    break;

                case ValidationFailureType.NumberMustBeGreaterOrEqualToZero:
                    ResultFailure = string.Format(ResourceManager.GetGlobalResourceString("@ResultFailure_NumberMustBeGreaterOrEqualToZero"), fieldFriendlyName);
                    break;
            }
        }

        public string SectionTitle
        {
            get
            {
                // Title returns empty rather than null; an empty title yields no markup.
                string title = Title;
                if (title.Length > 0)
                {
                    return "<span class='titletext'><font size=3>" + title + "</font></span>";
                }
                return "";      
            }
        }

        public static string ServerTimeString
        {
            get
            {
                return "";
            }
        }

        public string TipText
        {
            get
            {
                if (ViewState["___TipText"] == null) return "";
                return ViewState["___TipText"].ToString();
            }
            set
            {
                ViewState["___TipText"] = value;
            }
        }

        /// <summary>
        /// Declared without override, so this hides Page.Title. Code using this type stores the
        /// value in ViewState under ___Title, while code holding a plain Page reference still sees
        /// the header title.
        /// </summary>
        public string Title
        {
            get
            {
                object o = ViewState["___Title"];
                return (o == null ? string.Empty : (string)o);
            }

            set
            {
                ViewState["___Title"] = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Validates with the empty validation group and shows the generic error message on
        /// failure.
        /// </summary>
        public bool ValidateSettings()
        {
            return ValidateSettings(string.Empty, true);
        }

        /// <summary>
        /// Returns false at the first control that fails, so later controls are not validated; the
        /// order is the pre-order tree order from FindValidatedControls.
        /// </summary>
        public bool ValidateSettings(string validationGroup, bool ShowErrorMessage)
        {
            List<BaseSetting> controlList;
            FindValidatedControls(out controlList);

            foreach (BaseSetting ctrl in controlList)
            {
                string errorMessage = String.Empty;
                if (!ctrl.Validate(validationGroup, out errorMessage))
                {
                    // Find parent we want to switch to (either pageview, or hyperpageview)

                    Control parent = ctrl.Parent;

                    // Walks up to the nearest enclosing RadPageView or HyperPageView; the result
                    // is null if the control sits in neither.
                    while (parent != null && !((parent is RadPageView) || (parent is HyperPageView)))
                        parent = parent.Parent;

                    // Handling RadPageViews

                    if (parent != null && parent is RadPageView)
                    {
                        (parent as RadPageView).Selected = true;

                        // The tab strip's ID comes from a TabStripID attribute on the page view.
                        // The tab-switch script is registered only when both that ID and a focus
                        // target exist.
                        string tabstripid = (Convert.ToString((parent as RadPageView).Attributes["TabStripID"]));
                        string focus = "";

                        string sourceid = ctrl.GetClientIDForFocus();
                        if (sourceid.HasValue())
                            focus = "$get('" + sourceid + "').focus();";

                        // The script only defines valSwitchTab, which selects the tab whose page
                        // view matches and then focuses the field; the function is not called
                        // here. Both branches register under the key registertabstartup with this
                        // page type, so only the first registration per request takes effect.
                        if (focus.HasValue() && tabstripid.HasValue())
                            ScriptManager.RegisterStartupScript
                            (
                                this.Page,
                                this.GetType(),
                                "registertabstartup",
                                    "var valSwitchTab = function() " +
                                    "{ " +
                                    "var tabs = $find('" + tabstripid + "').get_tabs();\n" +
                                    "for(var i = 0; i < tabs.get_count(); i++)\n" +
                                    "{\n" +
                                    "if (tabs.getTab(i).get_pageViewID() == '" + (parent as RadPageView).ClientID + "')\n" +
                                    "tabs.getTab(i).select();\n" +
                                    "}\n" +
                                    focus + " " +
                                    "};" + "\n",
                                     true
                            );
                    }

                    // Handling Hyper pageviews

                    if (parent != null && parent is HyperPageView)
                    {
                        // Index of the page view within its HyperTabStrip, passed to
                        // selectHyperTabByIndex in the registered script.
                        HyperPageView hpv = (parent as HyperPageView);
                        HyperTabStrip hts = HyperTabStrip.FindTabStripFromPageView(this.Page.Controls, hpv);
                        int index = hts.GetIndexFromPageView(hpv);

                        ScriptManager.RegisterStartupScript
                            (
                                this.Page,
                                this.GetType(),
                                "registertabstartup",
                               "var valSwitchTab = function() { " +
                               "$('#" + hts.ClientID + "')" +
                               ".selectHyperTabByIndex(" + index + "); " +
                               "};" + "\n",
                               true
                            );
                    }

                    #region Perform focus, display error.
                    // Runs on any failure, whether or not the control is inside a tab. Setting
                    // ResultFailure also clears any success message.
                    ctrl.Focus();
                    if (ShowErrorMessage) ResultFailure = ResourceManager.GetGlobalResourceString("@ValidationError");	
                    return false;
                    #endregion
                }
            }

            return true;
        }

        /// <summary>
        /// Fills a new list, and every collected control gets RecentlyValidated set, including ones
        /// past the first failure that ValidateSettings never checks.
        /// </summary>
        public void FindValidatedControls(out List<BaseSetting> controlList)
        {
            controlList = new List<BaseSetting>();

            FindValidatedControls(Page.Controls, ref controlList);
        }

        /// <summary>
        /// Pre-order recursion: each BaseSetting is added before its own children, so nested
        /// settings are collected too.
        /// </summary>
        private void FindValidatedControls(ControlCollection controls, ref List<BaseSetting> controlList)
        {
            foreach (Control c in controls)
            {
                
                BaseSetting bs = c as BaseSetting;

                if (bs != null)
                {
                    controlList.Add(bs);
                    bs.RecentlyValidated = true;
                }

                if (c.Controls.Count > 0)
                    FindValidatedControls(c.Controls, ref controlList);
            }
        }

        #endregion
	}
}
