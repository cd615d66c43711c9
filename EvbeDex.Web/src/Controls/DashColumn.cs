using EvbeDex.Common;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// DashColumn is an extention of BoundColumnEx. The data field is expected to be a numeric value.
	/// If a string formatter is not used to format the numeric value then a return is provided that has
	/// a zero value to make it more readable.
	/// </summary>
	/// <example>
	/// Example Usage
	/// <pre>
	/// &lt;ST:DashColumn
	///		DataField="LookupListEntrys"
	///		HeaderText="Entry Count"
	///		DataFormatString="{0:#,##0}" /&gt;
	///  where LookupListEntrys is a numberic value of 1000 (listing 1,000 entries in the list) or 0
	///		the display would read as "1,000" or "-" respectively.
	///
	///  &lt;ST:DashColumn
	///		DataField="de_OutboundDomain"
	///		HeaderText="Domain" /&gt;
	///  where de_OutboundDomain would be "domain.example"
	///		the display would read as "domain.example"
	///
	/// &lt;ST:DashColumn
	///		DataField="TransactionCount"
	///		HeaderText="# of Transactions"
	///		DataFormatString="{0:#,##0}" /&gt;
	///  where TransactionCount is a numeric value of 12345 the display would read
	///		as "12,345".
	/// </pre>
	/// </example>
	public class DashColumn : BoundColumnEx
	{
		/// <summary>
		/// This overridden method will check to see if there is a value in the dataValue.
		/// If there is not then a dash is returned. Otherwise the value is returned with
		/// the optional string formatting applied based on the DataFormatString property.
		/// </summary>
		/// <param name="dataValue">
		/// This argument must not be null and the ToString method must return a value.
		/// </param>
		/// <returns>
		/// If the dataValue is a numeric field with a value of zero then a single dash character
		/// will be returned.  Otherwise the results of ToString are returned if the DataFormatString
		/// is not set or that value with the string format applied so long as the DataFormatString is
		/// valid for the data type.
		/// </returns>
		protected override string FormatDataValue(object dataValue)
		{
            string sData="";
            if (!string.IsNullOrEmpty(DataFormatString))
            {
                // A format string is used as a composite format, for example "{0:#,##0}" turns
                // 12345 into "12,345" and 0 into "0", which then becomes a dash.
                sData = string.Format(DataFormatString, dataValue);
            }
            else
            {
                // With no format string, a null dataValue throws here.
                sData = dataValue.ToString();
            }
            
            // Only the exact text "" or "0" becomes "-"; a value of "0.00" or "0,000" is left as
            // it is.
            if (sData == "" || sData == "0")
                sData = "-";

			return sData;
		}
	}
}
