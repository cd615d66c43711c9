using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// Column whose cell text links to a URL built from the row, the way HGUrlColumn builds its
    /// URLs: NavigateUrlField lists one or more properties (comma-separated) whose values fill
    /// {0}, {1}, ... of NavigateUrlFormatString.
    /// </summary>
    public class HGLinkColumn : HGDataColumn
    {
        public String NavigateUrlField = String.Empty;
        public String NavigateUrlFormatString = "{0}";
        public String NavigateTarget = String.Empty;

        public HGLinkColumn() : base()
        {
        }

        public HGLinkColumn(String DataField, String HeaderText, String NavigateUrlField, String NavigateUrlFormatString)
            : base(DataField, HeaderText)
        {
            this.NavigateUrlField = NavigateUrlField;
            this.NavigateUrlFormatString = NavigateUrlFormatString;
        }

        public String GetUrl(Object dataItem)
        {
            List<object> results = new List<object>();
            foreach (String field in NavigateUrlField.Split(','))
                results.Add(DataBinder.GetPropertyValue(dataItem, field));
            return String.Format(NavigateUrlFormatString, results.ToArray());
        }

        /// <summary>
        /// An empty cell, or a row without a URL, shows the text (or the dash) without a link.
        /// </summary>
        public override string RenderedString(object dataItem, string gridname, int rowNum)
        {
            string text = base.RenderedString(dataItem, gridname, rowNum);
            if (String.IsNullOrEmpty(NavigateUrlField))
                return text;
            string url = GetUrl(dataItem);
            if (String.IsNullOrEmpty(url) || String.IsNullOrEmpty(text) || (DashOnEmpty && text == DashString))
                return text;
            return String.Format("<a href=\"{0}\"{1}>{2}</a>", HttpUtility.HtmlAttributeEncode(CleanUrl(url)),
                String.IsNullOrEmpty(NavigateTarget) ? "" : " target=\"" + HttpUtility.HtmlAttributeEncode(NavigateTarget) + "\"", text);
        }
    }
}
