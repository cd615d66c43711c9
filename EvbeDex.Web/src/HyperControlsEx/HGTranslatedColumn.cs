using System;
using EvbeDex.HyperControls;
using EvbeDex.Common;
using System.Web.UI;

namespace EvbeDex.Web.HyperControlsEx
{
    /// <summary>
    /// A grid column whose cell values are translated.
    /// </summary>
    public class HGTranslatedColumn : HGDataColumn
    {
        /// <summary>
        /// Determines whether this column translates every cell or only those with the translation indicator
        /// </summary>
        public bool OnlyTranslateItemsWithIndicators = false;
        /// <summary>
        /// Determines the namespace to use for cell translation
        /// </summary>
        public string ResourcePrefixToAdd = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public HGTranslatedColumn() : base()
        {
            // "{0}" prints the value, translated or not, without extra formatting.
            DataFormatString = "{0}";
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="DataField">Bound field</param>
        /// <param name="HeaderText">Header name</param>
        public HGTranslatedColumn(string DataField, string HeaderText) : this()
        {
            DataFormatString = "{0}";

            this.DataField = DataField;
            this.HeaderText = HeaderText;
        }


        /// <summary>
        /// Rendered column's text.
        /// </summary>
        /// <returns>The rendered column's text.</returns>
        public override string RenderedString(object dataItem, string gridname, int rowNum)
        {
            object value = DataBinder.GetPropertyValue(dataItem, DataField);

            // The prefix is added before the indicator check. Example: prefix "@Status_" with
            // value "Open" gives the token "@Status_Open", which always qualifies.
            string resourceToken = this.ResourcePrefixToAdd + Convert.ToString(value);

            if (!OnlyTranslateItemsWithIndicators || resourceToken.StartsWith("@") || resourceToken.StartsWith("#"))
            {
                // A leading "#" is removed before the lookup, while "@" stays part of the key. A
                // lone "#" is kept as it is.
                if (resourceToken.StartsWith("#") && resourceToken.Length > 1)
                    resourceToken = resourceToken.Substring(1);

                string translated = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(resourceToken);
                // When the lookup returns the token unchanged, the original cell value is shown,
                // without the prefix.
                if (translated != resourceToken)
                    value = translated;
            }

            string retval = string.Format(this.DataFormatString, value);
            if (this.DashOnEmpty)
            {
                // This tests the value after translation. Null becomes "" through Convert.ToString
                // and shows the dash.
                if (Convert.ToString(value).Length == 0)
                {
                    retval = this.DashString;
                }
            }

            return retval;
        }
    }
}
