using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// An extenstion of the base data column that HGridBuilder can use
    /// to build and render grids from scratch
    /// Converted to HyperGrid...
    /// </summary>
    public class HGCheckBoxColumn : HGDataColumn
    {
		/// <summary>
		/// HyperGridBuilder's checkbox column constructor
		/// </summary>
        public HGCheckBoxColumn()
            : base()
        {
            // Fixed at 22 px and locked so the client never resizes the checkbox column.
            MinWidth = new Unit(22, UnitType.Pixel);
            MaxWidth = new Unit(22, UnitType.Pixel);
            LockedWidth = true;
            CssClass = "CheckBoxColumn";
        }

        /// <summary>
        /// "checkboxfield" should be a string of the property used
		///	to uniquely identify the data item in the grid for
		///	selection posbacks.  If omitted, the rowNum
		///	will be used.
        /// </summary>
        public String IDField = String.Empty;

        public HGCheckBoxColumn(String IDField)
            : this()
        {
            this.IDField = IDField;
            // Only this constructor adds the header checkbox.
            HeaderText = "<input type=\"checkbox\" />";
        }

        public bool IsSelected(object dataItem, int rowNum)
        {
            String id = rowNum.ToString();
            // By default the id is the row number. With IDField set, the id follows the data item
            // instead of its position.
            if (!String.IsNullOrEmpty(IDField)) id = DataBinder.GetPropertyValue(dataItem, IDField).ToString();
            return HGGrid.CheckedRows.Contains(id);
        }

        public String GetID(object dataItem, String gridname, Int32 rowNum)
        {
            String id = rowNum.ToString();
            if (!String.IsNullOrEmpty(IDField)) id = DataBinder.GetPropertyValue(dataItem, IDField).ToString();
            return id;
        }

        public override String RenderedString(Object dataItem, String gridname, Int32 rowNum)
        {
            String id = rowNum.ToString();
            if (!String.IsNullOrEmpty(IDField)) id = DataBinder.GetPropertyValue(dataItem, IDField).ToString();

            String checkedAttribute = "";
            // With no grid attached, the box always renders unchecked.
            if (HGGrid != null && HGGrid.CheckedRows.Contains(id))
            {
                // If we previously got a post back from the user, we need to keep track of which
                // row post backs that occured because of a checkbox, and which were the result
                // of a different postback.
                if (HGGrid.SelectedRow == id)
                {
                    HGGrid.SelectedIndex = rowNum;
                }
                else
                {
                    checkedAttribute = "checked='checked' ";
                    HGGrid.checkedItemsFromPostBack = true;
                }
            }
            try
            {
                // The id is Base64 of its UTF-8 bytes, with '=', '+' and '/' mapped to '-', '.'
                // and '~' for use in attributes. For example, "1" becomes "MQ==", then "MQ--",
                // giving grid_CB64_MQ--.
                return String.Format("<input type=\"checkbox\" id=\"{0}_CB64_{1}\" name=\"{0}_CB64_{1}\" {2}/>", gridname, Convert.ToBase64String(Encoding.UTF8.GetBytes(id)).Replace('=', '-').Replace('+', '.').Replace('/', '~'), checkedAttribute);
            }
            catch
            {
                // The fallback uses the raw id with a _CB_ prefix, so posted names may carry
                // either prefix.
                return String.Format("<input type=\"checkbox\" id=\"{0}_CB_{1}\" name=\"{0}_CB_{1}\" {2}/>", gridname, id, checkedAttribute);
            }
        }
    }
}
