/*
 * Defines three grid column types on HGDataColumn, each overriding RenderedString to turn one data
 * item into cell text. HGNumberColumn formats one field and can swap a zero for DashString.
 * HGMultipleDataColumn reads several comma-separated fields and passes them as positional
 * arguments to one format string. HGMultiLineData, derived from it, instead emits each field as
 * its own numbered div and builds its header from a list of header items. When DataFields is
 * empty, the multi-field columns fall back to the base rendering.
 */
using System.Web;
using System.Web.UI.WebControls;
using EvbeDex.Common;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// Number column that gives the option of rendering a dash if, after formatting, it would be 0.
    /// E.g. format = $0.00 would render a dash instead of $0.00
    /// </summary>
    public class HGNumberColumn : HGDataColumn
    {
        public bool DashOnZero = true;

        public HGNumberColumn()
            : base()
        {
            // These defaults apply to every constructor, because the overloads run this() first
            // and then override fields; {0:N0} turns 1234.5 into "1,235" under an en-US culture.
            DataFormatString = "{0:N0}";
            HorizontalAlign = HorizontalAlign.Center;
            DashOnZero = true;
            DashOnEmpty = true;

            NoWrap = true;
        }

        public HGNumberColumn(string DataField, string HeaderText) : this()
        {
            this.DataField = DataField;
            this.HeaderText = HeaderText;
        }

        public HGNumberColumn(string DataField, string HeaderText, string DataFormatString) : this()
        {
            this.DataField = DataField;
            this.HeaderText = HeaderText;
            this.DataFormatString = DataFormatString;
        }

        public override string RenderedString(object dataItem, string gridname, int rowNum)
        {
            // theVal may be null, in which case string.Format puts an empty string in its place.
            object theVal = System.Web.UI.DataBinder.GetPropertyValue(dataItem, DataField);
            string result = string.Format(DataFormatString, theVal);

            if (DashOnZero)
            {

                bool isZero = false;
                if (theVal == null)
                    isZero = true;
                // A null value has already set isZero, and none of these type tests match null, so
                // it stays true; types not listed here, such as string, leave isZero false unless
                // the formatted text is exactly "0".
                if (theVal is int)
                    isZero = ((int)theVal) == 0;
                else if (theVal is double || theVal is float)
                    isZero = System.Convert.ToDouble(theVal) == 0.0;
                else if (theVal is decimal)
                    isZero = ((decimal)theVal) == 0;
                else if (theVal is long)
                    isZero = ((long)theVal) == 0;
                else if (theVal is ushort || theVal is uint || theVal is ulong)
                    isZero = System.Convert.ToUInt64(theVal) == 0;
                else if (theVal is short)
                    isZero = ((short)theVal) == 0;
                else if (theVal is byte)
                    isZero = ((byte)theVal) == 0;

                // The number actually may not be zero, but it can still render
                // as 0 after formatting
                if (result == "0")
                    isZero = true;

                // For example, 0.3 with {0:N0} formats to "0" and is dashed, while 0.3 with {0:C}
                // under en-US gives "$0.30" and is kept, because only the exact text "0" is
                // tested.
                if (isZero)
                    result = DashString;
            }
            return result;
        }
    }

    /// <summary>
    /// For when you need to combine multiple data fields in a custom column.
    /// </summary>
    public class HGMultipleDataColumn : HGDataColumn
    {
        protected string _dataFields = "";
        /// <summary>
        /// A comma-delimited list of data fields
        /// </summary>
        public string DataFields
        {
            get { return _dataFields; }
            set
            {
                _dataFields = value;
                // Splits on commas alone and keeps spaces, so "A, B" yields the field names "A"
                // and " B".
                _dataFieldArray = _dataFields.Split(',');
            }
        }

        /// <summary>
        /// Starts empty, so a column whose DataFields was never set has a zero-length field array.
        /// </summary>
        protected string[] _dataFieldArray = new string[0];
        /// <summary>
        /// This buffer is reused from row to row and reallocated only when the field count changes;
        /// each row overwrites every slot.
        /// </summary>
        protected object[] tempvals;

        public HGMultipleDataColumn()
        {           
        }

        /// <summary>
        /// DataField here is the whole comma-separated list, not a single field.
        /// </summary>
        public HGMultipleDataColumn(string DataField, string FormatString, string HeaderText)
        {
            DataFields = DataField;
            this.HeaderText = HeaderText;
            DataFormatString = FormatString;
        }

        public override string RenderedString(object dataItem, string gridname, int rowNum)
        {
            string result = "";

            if (!string.IsNullOrEmpty(DataFields))
            {
                if (tempvals == null || tempvals.Length != _dataFieldArray.Length)
                    tempvals = new object[_dataFieldArray.Length];

                int i = 0;
                foreach (string thisField in _dataFieldArray)
                {
                    tempvals[i] = System.Web.UI.DataBinder.GetPropertyValue(dataItem, thisField);
                    i++;
                }

                // The array fills the params argument, so {0}, {1} map to fields in list order;
                // DataFields "A,B" with "{1}, {0}" renders B's value, a comma, then A's value.
                result = string.Format(DataFormatString, tempvals);

                // Use empty dash
                if (DashOnEmpty && string.IsNullOrEmpty(result))
                    result = DashString;

                // Encoding runs after the dash substitution, so DashString is encoded as well.
                if (HtmlEncode)
                    result = HttpUtility.HtmlEncode(result);

                return result;
            }
            else
                return base.RenderedString(dataItem, gridname, rowNum);
        }
    }

    /// <summary>
    /// HGMultipleDataColumn that makes the data double spaced
    /// DataFormatString should be applied to every value so it is not rendered in the string
    /// </summary>
    public class HGMultiLineData : HGMultipleDataColumn
    {
        public HGMultiHeaderItem[] HeaderItems;
        public bool ShowMultipleHeaderItems = true;
        public bool HideOverflow = false;

        private HGMultiLineData()
        { }

        public HGMultiLineData(string DataField, HGMultiHeaderItem[] headers)
            : this()
        {
            // The header joins every item's HeaderText with " / " and then trims spaces and
            // slashes from both ends; "Qty" and "Price" give "Qty / Price / ", which becomes "Qty
            // / Price".
            SortingEnabled = true;
            DataFields = DataField;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (HGMultiHeaderItem item in headers)
            {
                sb.Append(item.HeaderText + " / ");
            }
            HeaderText = sb.ToString().Trim(' ', '/');
            HeaderItems = headers;
        }

        /// <summary>
        /// Holds one header per rendered line. The single-argument constructor makes it unsortable,
        /// and the three-argument one uses the ascending expression as the default sort.
        /// </summary>
        public class HGMultiHeaderItem
        {
            public string HeaderText;
            public string SortAsc;
            public string SortDesc;
            public string SortDefault;
            public bool Sortable = true;

            public HGMultiHeaderItem(string headerText)
            {
                HeaderText = headerText;
                Sortable = false;
            }

            public HGMultiHeaderItem(string headerText, string sortAsc, string sortDesc)
            {
                HeaderText = headerText;
                SortAsc = sortAsc;
                SortDesc = sortDesc;
                SortDefault = sortAsc;
            }

            public HGMultiHeaderItem(string headerText, string sortAsc, string sortDesc, string sortDefault)
            {
                HeaderText = headerText;
                SortAsc = sortAsc;
                SortDesc = sortDesc;
                SortDefault = sortDefault;
            }
        }

        public override string RenderedString(object dataItem, string gridname, int rowNum)
        {
            if (!string.IsNullOrEmpty(DataFields))
            {
                System.Text.StringBuilder sbResults = new System.Text.StringBuilder();
                int i = 0;
                foreach (string thisField in _dataFieldArray)
                {
                    // Appending "" turns null into an empty string and calls ToString on other
                    // values; DataFormatString is not applied. The value is HTML-encoded first,
                    // and the word breaks are inserted into the encoded text.
                    string txtVal = System.Web.UI.DataBinder.GetPropertyValue(dataItem, thisField) + "";
                    if (HtmlEncode) txtVal = HttpUtility.HtmlEncode(txtVal);
                    if (InsertWBRs)
                        txtVal = TextHelper.InsertWBRsIntoHtml(txtVal, 4);
                    // Two fields give divs with classes "line1" and "line2", and " shrink" is
                    // appended to each class when HideOverflow is set.
                    sbResults.AppendFormat(@"<div class=""line{1}{2}"">{0}</div>", txtVal, i + 1, (HideOverflow ? " shrink" : ""));
                    i++;
                }
                return sbResults.ToString();
            }
            else
                return base.RenderedString(dataItem, gridname, rowNum);
        }
    }
}
