/*
 * Renders a grid cell as up and down arrow images that post back a move command carrying the row's
 * bound field value. The value is read from the data item and combined with the grid's client ID
 * and "_moveup" or "_movedown" to form the postback argument. The postback target is the image's
 * own per-row ID, or TargetClientID when that is set. The first row gets no up arrow and the last
 * row gets no down arrow. The method reads HGGrid's ClientID and RowCount, so HGGrid must be set
 * before rendering.
 */
namespace EvbeDex.HyperControls
{
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web;
    using EvbeDex.Common;

    public class HGSortColumn : HGDataColumn
    {
        #region Public Properties -- Images and URLs
        public string UpImageUrl { get; set; }
        public string DownImageUrl { get; set; }
        public string TargetClientID { get; set; }
        #endregion

        /// <summary>
        /// Creates a new instance of the HGSortColumn class.
        /// </summary>
        public HGSortColumn()
        {
        }

        /// <summary>
        /// Creates a new instance of the HGSortColumn class.
        /// </summary>
        public HGSortColumn(string DataField, string HeaderText)
            : this()
        {
            this.DataField = DataField;
            this.HeaderText = HeaderText;
        }

        /// <summary>
        /// Render the up and down arrow images.
        /// </summary>
        /// <returns>Up and Down arrow images for moving rows.</returns>
        public override string RenderedString(object dataItem, string gridname, int rowNum)
        {
            // propValue stays empty when DataField is unset, so the argument then ends in a bare
            // comma, e.g. "g_moveup,".
            string propValue = string.Empty;
            if (!string.IsNullOrEmpty(this.DataField))
                propValue = DataBinder.GetPropertyValue(dataItem, this.DataField, this.DataFormatString);

            Image imageUp = new Image { ID = "moveup_" + rowNum, ImageUrl = UpImageUrl, AlternateText = ResourceManager.GetGlobalResourceString("@Up"), ImageAlign = ImageAlign.AbsMiddle, BorderStyle = BorderStyle.None };
            string imageUpId = imageUp.ID;

            // With TargetClientID set, every arrow in every row posts back to that one target, so
            // the server side can tell rows and directions apart only by the argument string.
            if (!string.IsNullOrEmpty(this.TargetClientID))
                imageUpId = TargetClientID;

            imageUp.Attributes["style"] = "cursor: pointer;";
            // Target and argument are each JavaScript-string-encoded before being placed inside
            // the single-quoted inline handler; e.g. grid client ID "g" and key 42 give the
            // argument "g_moveup,42".
            imageUp.Attributes["onClick"] = "__doPostBack('" + HttpUtility.JavaScriptStringEncode(imageUpId) + "', '" + HttpUtility.JavaScriptStringEncode(HGGrid.ClientID + "_moveup," + propValue) + "');";

            Image imageDown = new Image { ID = "movedown_" + rowNum, ImageUrl = DownImageUrl, AlternateText = ResourceManager.GetGlobalResourceString("@Down"), ImageAlign = ImageAlign.AbsMiddle, BorderStyle = BorderStyle.None };
            string imageDownId = imageDown.ID;
            if (!string.IsNullOrEmpty(this.TargetClientID))
                imageDownId = TargetClientID;
            imageDown.Attributes["style"] = "cursor: pointer;";
            imageDown.Attributes["onClick"] = "__doPostBack('" + HttpUtility.JavaScriptStringEncode(imageDownId) + "', '" + HttpUtility.JavaScriptStringEncode(HGGrid.ClientID + "_movedown," + propValue) + "');";

            StringBuilder sb = new StringBuilder();
            HtmlTextWriter htmlWriter = new HtmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
            // The images are rendered straight into the string buffer and never join the page's
            // control tree. Row 0 skips the up arrow and row RowCount - 1 skips the down arrow.
            if (rowNum > 0)
                imageUp.RenderControl(htmlWriter);
            if (rowNum < HGGrid.RowCount - 1)
                imageDown.RenderControl(htmlWriter);

            string rtn = sb.ToString();
            // The output is empty only when neither arrow rendered, e.g. rowNum 0 with RowCount 1;
            // DashOnEmpty then substitutes "-".
            if (string.IsNullOrEmpty(rtn) && DashOnEmpty)
                rtn = "-";

            return rtn;
            
        }
    }
}
