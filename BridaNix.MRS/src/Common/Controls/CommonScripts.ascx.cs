using EvbeDex.Web.HttpHandlers;
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BridaNix.MRS.Common.Controls
{
    public class CommonScriptsDesigner : System.Web.UI.Design.ControlDesigner
    {
        public override string GetDesignTimeHtml()
        {
            return "";
        }
    }

    /// <summary>
    /// This control allows for css and javascript files to be included on the page with the
    /// proper timestamp source to enable browser caching (checks mrs/css and mrs/js directories)
    /// The wildcard (*) is allowed in the mask for loading sets of files (if *.css or *.js, each 
    /// file in the directory will have its source tag inserted individually, otherwise the files
    /// will be concatenated on the client on the backend to avoid additional server requests)
    /// </summary>
    [ToolboxData("<{0}:CommonScripts runat=server />")]
    [Designer(typeof(CommonScriptsDesigner))]
    public class CommonScripts : Literal
    {
        public static bool UseCDN = true;
		
        public CommonScripts() : base () 
		{
            Mask = "";
        }

        [Category("Behavior")]  //Where this property will appear in the Properties (Behavior or Layout) grouping
        [Bindable(true)]  //Whether this is bindable to DataBindings (or available in the DataBinding wizards)
        [DefaultValue("")]  //The default value for this property
        public string Mask { get; set; }

        [Category("Behavior")]  //Where this property will appear in the Properties (Behavior or Layout) grouping
        [Bindable(true)]  //Whether this is bindable to DataBindings (or available in the DataBinding wizards)
        [DefaultValue("false")]  //The default value for this property
        public bool IncludeJQuery { get; set; }

        /// <summary>
        /// Returns the instance of the base CustomPage in this application
        /// </summary>
        public MRS.HelperClasses.CustomPage ParentPage
        {
            get
            {
                MRS.HelperClasses.CustomPage result = null;
                var testControl = this as Control;
                // Walks up the parent chain until it reaches a CustomPage; result stays null if no
                // ancestor is one.
                while (!(testControl is MRS.HelperClasses.CustomPage) && testControl != null)
                {
                    testControl = testControl.Parent;
                    if (testControl is MRS.HelperClasses.CustomPage)
                        result = (MRS.HelperClasses.CustomPage)testControl;
                }

                return result;
            }
        }

		protected override void OnInit(EventArgs e)
		{
		    // View state is turned off because the output is rebuilt on every render.
		    EnableViewState = false;
            base.OnInit(e);
		}
        
        protected override void Render(HtmlTextWriter output)
        {
            if (Mask.IsNullOrEmpty())
            {
                // An empty mask falls back to the default script set; this default is set at
                // render time, so it does not show in the designer.
                Mask = ";Specific/Track";
            }

            // jQuery is written first so the specific script can depend on it, and it is added
            // whenever that script's name contains "jQuery", even if IncludeJQuery is false.
            if (IncludeJQuery || SpecificJavascript.ContainsInvariantSafe("jQuery"))
            {
                // The CDN path also adds the plugin bundle, which the local bundle path does not
                // write separately.
                if (UseCDN)
                {
                    CommonJSHandler.GetJQueryCode(Page, output, "1.8.2", "1.8");
                    output.Write("<script type=\"text/javascript\" src=\"" + CommonJSHandler.GetCommonJSLink(Page, "Specific/_jqueryplugins") + "\"></script>");
                }
                else
                {
                    output.Write("<script type=\"text/javascript\" src=\"" + CommonJSHandler.GetCommonJSLink(Page, "Specific/_jquery") + "\"></script>");
                }
                
            }
            // A specific script replaces the mask, so the two are never both emitted.
            if (SpecificJavascript.HasValue())
            {
                output.Write("<script type=\"text/javascript\" src=\"" + CommonJSHandler.GetCommonJSLink(Page, "Specific/" + SpecificJavascript) + "\"></script>");
            }
            else
            {
                output.Write("<script type=\"text/javascript\" src=\"" + CommonJSHandler.GetCommonJSLink(Page, Mask) + "\"></script>");
            }
        }

        public string SpecificJavascript { get; set; }
    }
}
