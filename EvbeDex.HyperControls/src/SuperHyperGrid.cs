using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// A grid over a long list that is bound one window at a time: StartRow is the list position
    /// of the first bound row, TotalRows the length of the whole list. Besides the HTML rows, a
    /// bind fills Data, the window in the form the grid's web service returns to the browser. The
    /// web service settings are written on the grid element for the client.
    /// </summary>
    [ToolboxData("<{0}:SuperHyperGrid runat=server></{0}:SuperHyperGrid>")]
    public class SuperHyperGrid : HyperGrid
    {
        public SuperHyperGrid()
        {
            Data = new SuperHyperData();
        }

        public int StartRow { get; set; }
        public int TotalRows { get; set; }
        public string SessionKey { get; set; }
        public string WebService { get; set; }
        public string WebServiceKey { get; set; }
        public string dirtyKey { get; set; }
        public string CounterLabelID { get; set; }
        public bool PreviewPaneFixed { get; set; }

        /// <summary>
        /// The row the browser had scrolled to, as posted back.
        /// </summary>
        public int VisibleRow { get; set; }

        public SuperHyperData Data { get; private set; }

        protected override int FirstRowNumber
        {
            get { return StartRow; }
        }

        protected override void ReadPostedRows(NameValueCollection form)
        {
            base.ReadPostedRows(form);
            int visible;
            if (int.TryParse(form[ClientID + "_VisibleRow"], out visible))
                VisibleRow = visible;
        }

        protected override void BuildRows(List<object> items)
        {
            base.BuildRows(items);
            string gridname = ClientID;
            HGCheckBoxColumn idColumn = Columns.OfType<HGCheckBoxColumn>().FirstOrDefault();
            List<SuperHyperRow> rows = new List<SuperHyperRow>();
            for (int i = 0; i < items.Count; i++)
            {
                object item = items[i];
                int rowNum = StartRow + i;
                rows.Add(new SuperHyperRow
                {
                    uid = idColumn != null ? idColumn.GetID(item, gridname, rowNum) : rowNum.ToString(),
                    rowNumber = rowNum,
                    n = FlagsColumn != null && FlagsColumn.IsNew(item, gridname, rowNum),
                    d = FlagsColumn != null && FlagsColumn.IsDeleted(item, gridname, rowNum),
                    columns = Columns.Where(c => c.Visible).Select(c => new SuperHyperColumn { v = c.RenderedString(item, gridname, rowNum), c = c.CssClass }).ToArray(),
                    urls = Columns.OfType<HGUrlColumn>().Select(c => c.GetUrl(item)).ToArray()
                });
            }
            Data.rows = rows.ToArray();
            Data.totalRows = TotalRows;
            Data.dirtyKey = dirtyKey;
            Data.checkedRows = CheckedRows.ToArray();
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute("data-webservice", WebService ?? "");
            writer.AddAttribute("data-key", WebServiceKey ?? "");
            writer.AddAttribute("data-session", SessionKey ?? "");
            writer.AddAttribute("data-start", StartRow.ToString());
            writer.AddAttribute("data-total", TotalRows.ToString());
            if (!string.IsNullOrEmpty(CounterLabelID))
                writer.AddAttribute("data-counter", CounterLabelID);
            if (PreviewPaneFixed)
                writer.AddAttribute("data-fixedpreview", "true");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            base.RenderContents(writer);
            writer.WriteLine("<input type=\"hidden\" id=\"{0}_VisibleRow\" name=\"{0}_VisibleRow\" value=\"{1}\" />", ClientID, VisibleRow);
        }
    }
}
