using System.Web.UI;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// An override column that allows a user to override the class for each row
    /// This has been backported from the common library to be used in the rare case
    /// where we need to use the older version of the gridbuilder
    /// </summary>
    public class HGRowClassOverrideColumn
    {
        public string StandardField = "";
        public string AltField = "";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="StandardField">Inherited default class</param>
        /// <param name="AltField">Overriden class</param>
        public HGRowClassOverrideColumn(string StandardField, string AltField)
        {
            this.StandardField = StandardField;
            this.AltField = AltField;
        }

        /// <summary>
        /// ClassName returns the class for the specified row
        /// </summary>
        /// <param name="dataItem"></param>
        /// <param name="gridname"></param>
        /// <param name="rowNum"></param>
        /// <returns></returns>
        public string ClassName(object dataItem, string gridname, int rowNum)
        {
            // Odd rows (1, 3, 5, ...) take the alternate class. A negative odd rowNum gives -1 and
            // takes the standard branch.
            if (rowNum % 2 == 1)
            {
                // With no AltField the class is "alt". With no StandardField the class is empty.
                if (string.IsNullOrEmpty(AltField))
                    return "alt";
                // Otherwise the class is the row's property value converted with ToString.
                return DataBinder.GetPropertyValue(dataItem, AltField).ToString();
            }
            else
            {
                if (string.IsNullOrEmpty(StandardField))
                    return "";
                return DataBinder.GetPropertyValue(dataItem, StandardField).ToString();
            }
        }
    }
}
