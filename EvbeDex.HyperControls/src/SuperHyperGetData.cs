using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// A class that defines the data structure we need to pass to Javascript
    /// </summary>
    public class SuperHyperData
	{
		/// <summary>
		/// Field names become JSON property names read by script, so renaming any of them changes
		/// what the client receives.
		/// </summary>
		public SuperHyperRow[] rows;				// Array of all the row data
		public String[] checkedRows;				// Array of all the rows in the control which are checked
		public Int32 totalRows;						// Total number of rows in the control (when this number changes from previous setting, we clear the old rows)
        public String dirtyKey;						// A string key that lets us know if the view is dirty on post-back, and needs to be refreshed
        public String labelText;					// The label is allowed to change and be updated
		public String additionalJavascript = null;	// Allows the grid to have extra code evaluated on refresh
	}

	/// <summary>
	/// A class that defines the structure of a single row of data
	/// </summary>
	public class SuperHyperRow
	{
        public String uid;							// A unique identifier for that identifies what row the data is from (used for checkbox selection)
        public Int32 rowNumber;						// The number associated with the row (usually the list index number, but doesn't have to be)
        /// <summary>
        /// The one-letter names d, n, v and c are the JSON keys too.
        /// </summary>
        public Boolean d;							// Stands for Dynamic
        public Boolean n;							// Stands for New
		public SuperHyperColumn[] columns;			// Column data associated with the row (in column index order)
		public String[] urls;						// Any URL columns that return data associated with the row
	}

    /// <summary>
    /// Contains the width settings of a column in the grid (javascript takes care of the outward calculations of all the
    /// columns and their settings)
    /// </summary>
    public class ColumnWidth
	{
        public Int32 min;
        public Int32 max;
        public Boolean percent;
        public Boolean locked;
	}

	/// <summary>
	/// A simple data class used to create the JSON objects that gets output to Javscript
	/// </summary>
	public class SuperHyperColumn
	{
        public String v;	// The value of the column
        public String c;	// The css class (if different from default) that the column should be rendered as
	}

    /// <summary>
    /// Renders a TimeSpan property as text at minute or second resolution.
    /// </summary>
    public class HGTimeSpanColumn : HGDataColumn
    {
        /// <summary>
        /// formats the string returned
        /// </summary>
        public enum Resolutions
        {
            Minutes,
            Seconds
        }

        public Boolean DashOnZero = true;
        public Resolutions Resolution = Resolutions.Seconds;

        /// <summary>
        /// Constructor for timespan column.
        /// </summary>
        /// <param name="DataField"></param>
        /// <param name="HeaderText"></param>
        /// <param name="ResolutionIn"></param>
        public HGTimeSpanColumn(String DataField, String HeaderText, Resolutions ResolutionIn) : base()
        {
            this.HorizontalAlign = HorizontalAlign.Center;
            this.DashOnZero = true;
            this.DashOnEmpty = true;
            this.DataField = DataField;
            this.HeaderText = HeaderText;
            this.Resolution = ResolutionIn;
        }

        /// <summary>
        /// Renders the string.
        /// </summary>
        /// <param name="dataItem"></param>
        /// <param name="gridname"></param>
        /// <param name="rowNum"></param>
        /// <returns></returns>
        public override string RenderedString(object dataItem, string gridname, int rowNum)
        {
            object temp = System.Web.UI.DataBinder.GetPropertyValue(dataItem, DataField);
            // DataField must name a TimeSpan property. A null or a value of another type throws
            // here.
            TimeSpan currentTimeSpan = (TimeSpan)temp;
            // Every resolution other than Minutes renders seconds.
            if (Resolution == Resolutions.Minutes)
            {
                return new TimeSpanMinutesOnly(currentTimeSpan).ToString();
            }
            else
            {
                return new TimeSpanSecondsOnly(currentTimeSpan).ToString();
            }
        }
    }
}
