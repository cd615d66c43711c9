/*
 * Number column preset for currency: e.g. -1234.5 shows as "($1,234.50)" and 1234.5 as
 * "$1,234.50", right-aligned without wrapping, with a dash for empty or zero values.
 */
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.Script.Serialization;

namespace EvbeDex.HyperControls
{
    public class HGMoneyColumn : HGNumberColumn
    {
        public HGMoneyColumn(string DataField, string HeaderText) : base(DataField, HeaderText)
        {
            DataFormatString =  "{0:$###,###,###,##0.00;($###,###,###,##0.00);$0.00}";
            CssClass = "ar";
            HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
            DashOnEmpty = true;
            DashOnZero = true;
            NoWrap = true;
        }
    }

}
