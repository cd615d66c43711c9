/*
 * Wraps each cell's base-column markup in a div carrying the BulletClass CSS class; constructors
 * set the field, the header and an optional class, and rendering delegates the cell content to the
 * base column.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// A HyperGrid column that renders its data inside a bullet element
    /// </summary>
    public class HGBulletColumn : HGDataColumn
    {
        public string BulletClass = "bullet";
        public HGBulletColumn()
            : base()
        {
            HorizontalAlign = HorizontalAlign.Left;
        }
        /// <summary>
        /// Chains to the parameterless constructor, so left alignment is set before the field and
        /// header are assigned.
        /// </summary>
        public HGBulletColumn(String DataField, String HeaderText)
            : this()
        {
            this.DataField = DataField;
            this.HeaderText = HeaderText;
        }
        public HGBulletColumn(String DataField, String HeaderText, String BulletClass)
            : this()
        {
            this.DataField = DataField;
            this.HeaderText = HeaderText;
            this.BulletClass = BulletClass;
        }
        public override string RenderedString(object dataItem, string gridname, int rowNum)
        {
            // The base output fills {0} and the class fills {1}; with "bullet" and base text
            // "Ann", the result is <div class='bullet'>Ann</div>.
            return String.Format("<div class='{1}'>{0}</div>", base.RenderedString(dataItem, gridname, rowNum), BulletClass);
        }
    }
}
