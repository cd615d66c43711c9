using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using EvbeDex.Common;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// Hidden column that renders no cell text. It emits one URL per row into a client-side array
    /// that the grid script reads.
    /// </summary>
    public class HGUrlColumn : HGDataColumn
    {
        /// <summary>
        /// Shared by every instance, so each column gets its own UrlName and therefore its own
        /// script variable name.
        /// </summary>
        private static long index = 0;

        public String NavigateUrlField = String.Empty;		// The source of the hyperlink target, as given to the DataBinder.Eval static method
        public String NavigateUrlFormatString = "{0}";		// The format string used to create the URL
        public String UrlName = "Urls";						// String name for column type
        public Boolean UrlEncode = false;
        public Int32 UrlColumnNum = -1;						// Number of the Url column in the current grid. Used for client mode to lookup array
        public Boolean DoubleClickUrlColumn = false;		// Marks the column whose URL a double-click opens, when the grid names none

        public HGUrlColumn() : base()
        {
            // The first column built in the process is "Url0", the next "Url1", and so on.
            UrlName = "Url" + index;
            System.Threading.Interlocked.Increment(ref index);
            this.Visible = false;
        }
        public HGUrlColumn(String navigateField) : this()
        {
            NavigateUrlField = navigateField;
        }

        public HGUrlColumn(String navigateField, String navigateFormatString)
            : this(navigateField)
        {
            NavigateUrlFormatString = navigateFormatString;
        }

        public override string RenderedString(object dataItem, string gridname, int rowNum)
        {
            return String.Empty;
        }


        public String GetUrl(Object dataItem)
        {
            // Several comma-separated property names may be given. Their values fill {0}, {1}, ...
            // in order. For example, "Id,Name" with "edit.aspx?id={0}&n={1}" gives
            // "edit.aspx?id=7&n=Bob".
            String[] fields = NavigateUrlField.Split(',');
            List<object> results = new List<object>();

            foreach(String field in fields)
            {
                if(UrlEncode)
                {
                    results.Add(HttpUtility.UrlEncode(DataBinder.GetPropertyValue(dataItem, field).ToString()));
                }
                else
                {
                    results.Add(DataBinder.GetPropertyValue(dataItem, field));
                }
            }

            String result = String.Format(NavigateUrlFormatString, results.ToArray());

            // "~/" resolved as the column's script (RenderedJavascript) resolves it.
            return CleanUrl(result);
        }

        public override string RenderedJavascriptPre(string gridname)
        {
            // This declaration must be emitted before any row line, because each row line assigns
            // into this array.
            return String.Format("var {0}_{1} = new Array();", gridname, UrlName);
        }
        public override string RenderedJavascript(object dataItem, string gridname, int rowNum)
        {
            String[] fields = NavigateUrlField.Split(',');
            List<object> results = new List<object>();

            foreach(String field in fields)
            {
                if(UrlEncode)
                {
                    results.Add(HttpUtility.UrlEncode(DataBinder.GetPropertyValue(dataItem, field).ToString()));
                }
                else
                {
                    results.Add(DataBinder.GetPropertyValue(dataItem, field));
                }
            }

            // Escaped because the URL is placed inside single quotes in the generated script.
            String result = TextHelper.EscapeString(String.Format(NavigateUrlFormatString, results.ToArray()));

            // With grid "g", UrlName "Url0" and row 3, this produces: g_Url0[3] = '...';
            return String.Format("{0}_{1}[{2}] = '{3}';", gridname, UrlName, rowNum, CleanUrl(result));
        }
        public override string RenderedJavascriptPost(string gridname)
        {
            // Hands the filled array to the grid object once all rows have been written.
            return String.Format("{0}.AddUrlColumn('{1}',{0}_{1});", gridname, UrlName);
        }
    }
}
