using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using System.Web.UI.Design;

namespace EvbeDex.Web.Controls
{
    /// <summary>
    /// Renders the product name with the version
    /// </summary>
    [ToolboxData("<{0}:ProductNameAndVersion runat=server />")]
    [Designer(typeof(ProductNameAndVersionDesigner))]
    public class ProductNameAndVersion : Literal
    {
        /// <summary>The number of version parts to display</summary>
        public static int VersionPartsToShow = 2;
        /// <summary>
        /// All of these are static, so a value set by any caller applies to every instance and
        /// every request in the application domain.
        /// </summary>
        private static string _productNameResourceID = "EvbeDex Product";
        private static Version _productVersion = new Version(1, 0);
        private static bool _isBeta = false;
        /// <summary>
        /// Method to set some properties before the page gets rendered
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // View state is turned off before base.OnInit runs, since the rendered text comes only
            // from the static settings.
            EnableViewState = false;
            base.OnInit(e);
        }
        /// <summary>
        /// Method to render the contents of this control
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write(GetRenderedString(VersionPartsToShow));
        }
        /// <summary>Gets the string that would be rendered from a call to the render method, which can be very helpful for reusing it somewhere else</summary>
        public static string GetRenderedString(int vercount)
        {
            return GetRenderedString(vercount, false);
        }
        /// <summary>Gets the string that would be rendered from a call to the render method, which can be very helpful for reusing it somewhere else</summary>
        public static string GetRenderedString(int vercount, bool longEdition)
        {
            string strBeta = "";
            if (IsBeta)
                strBeta = EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Beta");
            if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                // For right-to-left cultures the order is reversed to beta, version, name. Trim
                // removes the extra space when there is no beta text.
                return string.Format("{2} {1} {0}", EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent( ProductNameResourceID ), ProductVersion.ToString( vercount ), strBeta).Trim();
            }
            else
            {
                // With version 1.0, two parts and no beta flag, this gives the product name, then
                // " 1.0", with the trailing space trimmed.
                return string.Format("{0} {1} {2}", EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(ProductNameResourceID), ProductVersion.ToString(vercount), strBeta).Trim();
            }
        }
        /// <summary>The resource ID of the product name</summary>
        public static string ProductNameResourceID
        {
            get
            {
                return _productNameResourceID;
            }
            set
            {
                _productNameResourceID = value;
            }
        }
        /// <summary>The Product Version (must be a valid System.Version)</summary>
        public static Version ProductVersion
        {
            get
            {
                return _productVersion;
            }
            set
            {
                _productVersion = value;
            }
        }
        /// <summary>Whether or not to say BETA after this product name</summary>
        public static bool IsBeta
        {
            get
            {
                return _isBeta;
            }
            set
            {
                _isBeta = value;
            }
        }

        /// <summary>A class to provide for design-time class displays</summary>
        public class ProductNameAndVersionDesigner : ControlDesigner
        {
            /// <summary>The only method we're really overriding</summary>
            public override string GetDesignTimeHtml()
            {
                // Static text only, so the designer shows a fixed string in place of the name and
                // version.
                return "EvbeDex Product V.x";
            }
        }
    }
}
