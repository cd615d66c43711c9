using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using System.Web;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// An extenstion of the base data column that HGridBuilder can use
    /// to build and render grids from scratch
    /// </summary>
    public class HGEmailColumn : HGDataColumn
    {
        /// <summary>
		/// Constructls a simple email column
		/// </summary>
        public HGEmailColumn()
            : base()
        {
			HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
		}
        public HGEmailColumn(string DataField, string HeaderText)
            : this()
        {
            this.DataField = DataField;
            this.HeaderText = HeaderText;
        }

        public override string RenderedString(object dataItem, string gridname, int rowNum)
        {
            String result = String.Empty;
            // Without a DataField the result stays empty and falls through to the dash check.
            if(!String.IsNullOrEmpty(DataField))
                result = DataBinder.GetPropertyValue(dataItem, DataField, DataFormatString);
            // The dash is checked before encoding, so DashString is returned as it is.
            if(DashOnEmpty && String.IsNullOrEmpty(result))
                return DashString;
            if(HtmlEncode)
				result = HttpUtility.HtmlEncode(result);
			// Break points are inserted after HTML encoding so the inserted tags are not escaped.
			if(InsertWBRs)
				result = TextHelper.InsertWBRsIntoHtml(result, 30);
			return result;
        }
    }
}
