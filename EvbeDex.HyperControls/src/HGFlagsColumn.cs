/*
 * Reads two optional boolean flags, new and deleted, from a bound data item by property name; an
 * empty field name makes that flag false without touching the data item.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace EvbeDex.HyperControls
{
    public class HGFlagsColumn
    {
        public string NewField = "";
        public string DeletedField = "";

        public HGFlagsColumn(string NewField)
        {
            this.NewField = NewField;
        }

        public HGFlagsColumn(string NewField, string DeletedField)
        {
            this.NewField = NewField;
            this.DeletedField = DeletedField;
        }

        public bool IsNew(object dataItem, string gridname, int rowNum)
        {
            if (String.IsNullOrEmpty(NewField)) { return false; }
            // The property value is unboxed to bool, so a null or non-bool value throws instead of
            // returning false.
            return (bool)DataBinder.GetPropertyValue(dataItem, NewField);
        }

        public bool IsDeleted(object dataItem, string gridname, int rowNum)
        {
            if (String.IsNullOrEmpty(DeletedField)) { return false; }
            return (bool)DataBinder.GetPropertyValue(dataItem, DeletedField);
        }
    }
}
