using System.Web.UI.WebControls;
using System.ComponentModel;

namespace EvbeDex.Web.Controls
{
    /// <summary>
    /// ImageColumn is an extentention of BoundColumnEx. ImageUrlField provides the path to the image
    /// that should be displayed.
    /// </summary>
    /// <example>
    /// Example Usage
    /// <pre>
    /// &lt;ST:ImageColumn
    ///		ImageUrlField="STIcon"
    ///		HeaderText="Icon" /&gt;
    /// </pre>
    /// </example>
    public class ImageColumn : BoundColumnEx
    {
        public ImageColumn()
        {
            // Setting HorizontalAlign in the constructor centers the header, items and footer;
            // markup can still override it.
            HorizontalAlign = HorizontalAlign.Center;
        }

        /// <summary>
        /// ImageUrlField is the name of the field that contains the path to the image to be displayed.
        /// </summary>
        [Bindable(true)]
        [DefaultValue("")]
        public string ImageUrlField
        {
            get
            {
                return this.DataField;
            }
            set
            {
                this.DataField = value;
            }
        }

        /// <summary>
        /// This overridden method provides the image tag as well as the src attribute with
        /// the path that is passed in to the dataValue argument.
        /// </summary>
        /// <param name="dataValue">
        /// This argument provides the src attribute in the image tag. If this argument is
        /// a string then it must be a path relative to the installation of the application
        /// that can be resolved when the page is displayed in the browser.
        /// </param>
        /// <returns>
        /// This method returns the image tag with the src attribute equal to the value contained in dataValue.
        /// </returns>
        protected override string FormatDataValue(object dataValue)
        {
            // The value is attribute encoded before it is inserted into the src attribute, with no URL
            // resolution, and a null dataValue throws.
            return string.Format("<img src=\"{0}\" align=\"absMiddle\" border=\"0\" />", System.Web.HttpUtility.HtmlAttributeEncode(dataValue.ToString()));
        }
    }
}
