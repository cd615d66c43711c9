/*
 * Turns a data source into an HTML table and carries its state across requests through view state
 * and the posted form. DataBind flattens the source into a list, and BuildRows turns each item
 * into a string array: id, CSS classes, click script, double-click script, then the cells. It
 * stores those rows with the header, footer and the columns' collected script in ViewState, and
 * RenderContents writes only from that stored state. On a postback, LoadPostData reads the checked
 * boxes, the hidden selected-row field and any move arrow argument, and RaisePostBackEvent handles
 * the "sort:" and "regen" arguments. Columns must be in place before binding, because cells are
 * built at bind time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;

namespace EvbeDex.HyperControls
{
    public delegate void MenuClickedEventHandler(object sender, MenuClickedEventArgs args);
    public delegate object GetDataDelegate(out int virtualCount, out uint lastUid, string sessionKey, int startRow, int endRow);
    public delegate List<string> GetUidsDelegate(string start, string end, bool all);
    public delegate SuperHyperGrid GetGridDelegate(SuperHyperGrid HG, bool IsCallback, string sessionKey);

    /// <summary>
    /// A data grid written out as a plain HTML table. DataBind (or QuickBind) turns each item of
    /// the data source into a row through the Columns; the built rows are kept in view state, so
    /// the grid still shows them on a postback that does not bind it again. Checked rows and the
    /// selected row come back with the posted form; a click on a sortable header raises
    /// SortChanged, and a pager pointed at the grid raises RegenerateGrid.
    /// </summary>
    [ToolboxData("<{0}:HyperGrid runat=server></{0}:HyperGrid>")]
    public class HyperGrid : WebControl, IPostBackEventHandler, IPostBackDataHandler
    {
        public delegate void SortChangedEventHandler(object sender, SortChangedEventArgs args);
        public delegate void RegenerateGridEventHandler(object sender, EventArgs args);
        /// <summary>
        /// The grid invokes these with the text after the move prefix of the posted event argument,
        /// so ID arrives as a string.
        /// </summary>
        public delegate void MoveItemUp(object ID);
        public delegate void MoveItemDown(object ID);

        /// <summary>
        /// The page the preview pane shows while no row is selected.
        /// </summary>
        public static string previewUrlDefault;

        /// <summary>
        /// Carries the order taken from a "sort:" postback argument, e.g. "sort:Name DESC" gives
        /// "Name DESC".
        /// </summary>
        public class SortChangedEventArgs : EventArgs
        {
            public string SortString { get; private set; }

            public SortChangedEventArgs(string sortString)
            {
                SortString = sortString;
            }
        }

        /// <summary>
        /// Raised after SortString has already been stored, so handlers can read either the
        /// argument or the property.
        /// </summary>
        public event SortChangedEventHandler SortChanged;
        /// <summary>
        /// Raised only through OnRegenerateGrid, on a "regen" postback argument or when another
        /// type calls it directly.
        /// </summary>
        public event RegenerateGridEventHandler RegenerateGrid;

        /// <summary>
        /// Raised with the row value when a sort column's up or down arrow posted back.
        /// </summary>
        public event MoveItemUp OnMoveItemUp;
        public event MoveItemDown OnMoveItemDown;

        /// <summary>
        /// Column order fixes both the cell order in each row and the order in which the columns'
        /// script is emitted.
        /// </summary>
        private List<HGDataColumn> _columns = new List<HGDataColumn>();
        /// <summary>
        /// Null means the posted form has not been read yet; it is filled by CheckedRows on first
        /// access or by LoadPostData.
        /// </summary>
        private List<string> _checkedRows;
        /// <summary>
        /// ReadPostedRows fills this only while it is still null, so a value assigned before the
        /// posted form is read is kept.
        /// </summary>
        private string _selectedRow;
        /// <summary>
        /// Set by LoadPostData from the event argument; a non-null value makes
        /// RaisePostDataChangedEvent raise the matching move event.
        /// </summary>
        private string _moveUp, _moveDown;

        /// <summary>
        /// Set by the checkbox column when a row was rendered checked because of a postback.
        /// </summary>
        public bool checkedItemsFromPostBack;

        /// <summary>
        /// The outer element is a div; SelectedIndex -1 means no selection by index, so
        /// RenderContents falls back to SelectedRow and auto-select.
        /// </summary>
        public HyperGrid() : base(HtmlTextWriterTag.Div)
        {
            SelectedIndex = -1;
        }

        #region Properties

        public List<HGDataColumn> Columns
        {
            get { return _columns; }
            // A null assignment becomes an empty list, so _columns is never null; BuildRows sets
            // HGGrid on columns assigned this way.
            set { _columns = value ?? new List<HGDataColumn>(); }
        }

        public HGDataColumn LastColumn
        {
            // Null when no columns have been added.
            get { return _columns.Count == 0 ? null : _columns[_columns.Count - 1]; }
        }

        /// <summary>
        /// A DataTable binds through its DefaultView and an IListSource through GetList; anything
        /// else that is not enumerable, null included, binds zero rows.
        /// </summary>
        public object DataSource { get; set; }
        public HGFlagsColumn FlagsColumn { get; set; }
        public HGUrlColumn DoubleClickUrlColumn { get; set; }
        public HGUrlColumn PreviewUrlColumn { get; set; }
        public string DoubleClickCallback { get; set; }
        public string PreviewPaneCallback { get; set; }
        public string RightClickCallback { get; set; }
        public string DeleteKeyCallback { get; set; }
        public string SortUpImg { get; set; }
        public string SortDownImg { get; set; }
        /// <summary>
        /// When true, headers are plain text and the table gets no tabindex, key handlers, click
        /// handlers or hidden selected-row field.
        /// </summary>
        public bool IsStaticGrid { get; set; }
        /// <summary>
        /// Selects the first row only when no index or id selection matched and no checkbox was
        /// rendered checked from a postback.
        /// </summary>
        public bool UseAutoSelect { get; set; }
        public bool UseAutoFocus { get; set; }
        /// <summary>
        /// An absolute row number, offset by FirstRowNumber; values outside the bound rows are
        /// ignored.
        /// </summary>
        public int SelectedIndex { get; set; }

        public string SortString
        {
            // Empty when never set; BuildHeader compares it exactly with each column's ascending
            // and descending orders.
            get { return (string)ViewState["SortString"] ?? string.Empty; }
            set { ViewState["SortString"] = value; }
        }

        /// <summary>
        /// The number of rows of the last bind.
        /// </summary>
        public int RowCount
        {
            // Zero before any bind; it is the count of items, which equals the number of rows
            // built.
            get { return (int)(ViewState["RowCount"] ?? 0); }
        }

        /// <summary>
        /// The id of the selected row (the checkbox column's IDField value, else the row number)
        /// as posted back, or as set.
        /// </summary>
        public string SelectedRow
        {
            get { return _selectedRow ?? string.Empty; }
            set { _selectedRow = value; }
        }

        /// <summary>
        /// The ids of the bound rows, in order.
        /// </summary>
        public List<string> rowIds
        {
            // Reads slot 0 of each stored row, i.e. the id each row was built with.
            get { return Rows.Cast<string[]>().Select(r => r[0]).ToList(); }
        }

        /// <summary>
        /// The ids of the rows whose checkbox was posted checked.
        /// </summary>
        public List<string> CheckedRows
        {
            get
            {
                // The result is cached, so later reads do not parse the form again; LoadPostData
                // replaces the cache on a postback.
                if (_checkedRows == null)
                {
                    HttpContext context = HttpContext.Current;
                    _checkedRows = new List<string>();
                    // Only a POST has a form to read; on any other request the list stays empty.
                    if (context != null && context.Request.HttpMethod == "POST")
                        ReadPostedRows(context.Request.Form);
                }
                return _checkedRows;
            }
        }

        public List<int> CheckedRowIntegers
        {
            get
            {
                List<int> result = new List<int>();
                int i;
                // Ids that do not parse are dropped, e.g. "12", "abc", "7" gives [12, 7].
                foreach (string s in CheckedRows)
                    if (int.TryParse(s, out i))
                        result.Add(i);
                return result;
            }
        }

        /// <summary>
        /// Built rows: the row id, the row's classes, its click and double-click script, then one
        /// finished cell per visible column.
        /// </summary>
        private ArrayList Rows
        {
            // When nothing is stored, the getter returns a fresh list that is not saved, so adding
            // to it has no lasting effect.
            get { return (ArrayList)ViewState["Rows"] ?? new ArrayList(); }
            set { ViewState["Rows"] = value; }
        }

        #endregion

        #region Binding

        /// <summary>
        /// Sets the back-reference and returns the column with its own type, so the caller can keep
        /// configuring it.
        /// </summary>
        public T AddColumn<T>(T column) where T : HGDataColumn
        {
            column.HGGrid = this;
            _columns.Add(column);
            return column;
        }

        public void QuickBind<T>(IEnumerable<T> items)
        {
            DataSource = items;
            DataBind();
        }

        public void QuickBind<T>(IEnumerable<T> items, bool useAutoSelect, bool useAutoFocus)
        {
            UseAutoSelect = useAutoSelect;
            UseAutoFocus = useAutoFocus;
            QuickBind(items);
        }

        /// <summary>
        /// Binds only the pager's current page of the items, after setting the pager's limits.
        /// </summary>
        public void QuickBind<T>(IEnumerable<T> items, HyperPager pager, int itemsPerPage)
        {
            // Materialized once so the count given to the pager and the page taken come from the
            // same snapshot; e.g. StartIndex 40 and ItemsPerPage 20 over 53 items binds items 40
            // to 52.
            List<T> all = items.ToList();
            pager.SetupPageLimits(itemsPerPage, all.Count);
            QuickBind(all.Skip(pager.StartIndex).Take(pager.ItemsPerPage));
        }

        public override void DataBind()
        {
            // Base binding runs first; then the source is flattened and the rows are rebuilt, so
            // an unusable source still clears the previous rows.
            base.DataBind();
            List<object> items = new List<object>();
            object source = DataSource;
            // Binding through DefaultView means the view's sort and row filter decide which rows
            // appear and in what order.
            if (source is DataTable)
                source = ((DataTable)source).DefaultView;
            else if (source is IListSource)
                source = ((IListSource)source).GetList();
            if (source is IEnumerable)
                foreach (object o in (IEnumerable)source)
                    items.Add(o);
            BuildRows(items);
        }

        protected virtual void BuildRows(List<object> items)
        {
            string gridname = ClientID;
            ArrayList rows = new ArrayList();
            // Stored in view state so RowCount still answers on a postback that does not bind.
            ViewState["RowCount"] = items.Count;
            // The empty list is stored before it is filled; view state holds this same object, so
            // the rows added below are the ones saved.
            Rows = rows;
            // Reassigned here because columns set through the Columns property never went through
            // AddColumn.
            foreach (HGDataColumn col in _columns)
                col.HGGrid = this;
            // An explicitly assigned column wins; otherwise the first URL column flagged for
            // double-click supplies the URL.
            HGUrlColumn doubleClickColumn = DoubleClickUrlColumn ?? _columns.OfType<HGUrlColumn>().FirstOrDefault(c => c.DoubleClickUrlColumn);
            // The first checkbox column supplies the row ids; without one, a row's id is its row
            // number.
            HGCheckBoxColumn idColumn = _columns.OfType<HGCheckBoxColumn>().FirstOrDefault();

            // Script is collected in this order: each column's pre script, then every column for
            // every row, then each column's post script.
            StringBuilder script = new StringBuilder();
            foreach (HGDataColumn col in _columns)
                script.Append(col.RenderedJavascriptPre(gridname));

            for (int i = 0; i < items.Count; i++)
            {
                object item = items[i];
                // Row numbers start at FirstRowNumber, e.g. 0, 1, 2 when it is 0 and 20, 21, 22
                // when a subclass returns 20.
                int rowNum = FirstRowNumber + i;
                List<string> row = new List<string>();
                row.Add(idColumn != null ? idColumn.GetID(item, gridname, rowNum) : rowNum.ToString());

                // Alternation follows the position in this bind, not the row number, so the
                // second, fourth and later even-numbered rows get hgAlt.
                string css = i % 2 == 1 ? "hgRow hgAlt" : "hgRow";
                if (FlagsColumn != null && FlagsColumn.IsNew(item, gridname, rowNum))
                    css += " hgNew";
                if (FlagsColumn != null && FlagsColumn.IsDeleted(item, gridname, rowNum))
                    css += " hgDeleted";
                row.Add(css);

                // Slot 2 is written only when both the preview column and the callback are set;
                // the URL is encoded for a single-quoted script string.
                row.Add(PreviewUrlColumn != null && PreviewPaneCallback.HasValue()
                    ? string.Format("{0}('{1}');", PreviewPaneCallback, HttpUtility.JavaScriptStringEncode(PreviewUrlColumn.GetUrl(item)))
                    : string.Empty);
                row.Add(DoubleClickScript(doubleClickColumn, item, row[0]));

                // Hidden columns still contribute script for each row but add no cell.
                foreach (HGDataColumn col in _columns)
                {
                    script.Append(col.RenderedJavascript(item, gridname, rowNum));
                    if (col.Visible)
                        row.Add(string.Format("<td{0}>{1}</td>", CellAttributes(col), col.RenderedString(item, gridname, rowNum)));
                }
                // Renderer layout: slot 0 id, 1 classes, 2 click script, 3 double-click script, 4
                // onward cells.
                rows.Add(row.ToArray());
            }

            foreach (HGDataColumn col in _columns)
                script.Append(col.RenderedJavascriptPost(gridname));
            ViewState["Script"] = script.ToString();
            ViewState["Header"] = BuildHeader();
            // A footer is built only when some visible column has footer text; then every visible
            // column gets a cell, empty where it has none, so the cells line up.
            ViewState["Footer"] = _columns.Any(c => c.Visible && c.FooterText.HasValue())
                ? string.Concat(_columns.Where(c => c.Visible).Select(c => string.Format("<td{0}>{1}</td>", CellAttributes(c), c.FooterText)))
                : string.Empty;
        }

        /// <summary>
        /// The number the columns get for the first bound item.
        /// </summary>
        protected virtual int FirstRowNumber
        {
            // Subclasses can offset the numbering; RenderContents subtracts this from
            // SelectedIndex to find the row position.
            get { return 0; }
        }

        private string DoubleClickScript(HGUrlColumn column, object item, string uid)
        {
            // A "javascript:" URL loses its 11-character prefix and runs as is, e.g.
            // "javascript:open(3)" becomes "open(3)"; any other URL navigates the window.
            if (column != null)
            {
                string url = column.GetUrl(item);
                if (url.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
                    return url.Substring(11);
                return string.Format("window.location.href='{0}';", HttpUtility.JavaScriptStringEncode(url));
            }
            // Without a URL column the callback gets the row id; with neither, the empty result
            // makes the renderer omit ondblclick.
            if (DoubleClickCallback.HasValue())
                return string.Format("{0}('{1}');", DoubleClickCallback, HttpUtility.JavaScriptStringEncode(uid));
            return string.Empty;
        }

        /// <summary>
        /// Shared by body and footer cells, e.g. CssClass "ar", right alignment and NoWrap give
        /// class="ar" style="text-align:right;white-space:nowrap;".
        /// </summary>
        private static string CellAttributes(HGDataColumn col)
        {
            StringBuilder sb = new StringBuilder();
            if (col.CssClass.HasValue())
                sb.AppendFormat(" class=\"{0}\"", HttpUtility.HtmlAttributeEncode(col.CssClass));
            string style = string.Empty;
            if (col.HorizontalAlign != HorizontalAlign.NotSet)
                style += "text-align:" + col.HorizontalAlign.ToString().ToLowerInvariant() + ";";
            if (col.NoWrap)
                style += "white-space:nowrap;";
            if (style.Length > 0)
                sb.AppendFormat(" style=\"{0}\"", style);
            return sb.ToString();
        }

        /// <summary>
        /// A sortable header links to a postback carrying the order the click asks for: the
        /// descending order when the column is sorted ascending, the ascending one when it is
        /// sorted descending, else the column's first-click order.
        /// </summary>
        private string BuildHeader()
        {
            StringBuilder sb = new StringBuilder();
            string sort = SortString;
            foreach (HGDataColumn col in _columns.Where(c => c.Visible))
            {
                string text = col.HeaderText;
                if (col.SortingEnabled && !IsStaticGrid && Page != null)
                {
                    // Example: with ascending order "Name" and descending "Name DESC", SortString
                    // "Name" makes the link ask for "Name DESC" and shows SortUpImg; any other
                    // SortString asks for the column's default order.
                    string next = sort == col.SortOrderAsc ? col.SortOrderDesc
                        : sort == col.SortOrderDesc ? col.SortOrderAsc : col.SortOrderDefault;
                    string img = sort == col.SortOrderAsc ? SortUpImg : sort == col.SortOrderDesc ? SortDownImg : null;
                    // The link posts "sort:" plus the next order back to this grid, where
                    // RaisePostBackEvent picks it up.
                    text = string.Format("<a href=\"{0}\">{1}</a>", HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackClientHyperlink(this, "sort:" + next)), text);
                    // The HasValue test keeps an empty SortString from marking a column whose
                    // order strings are empty as sorted.
                    if ((sort == col.SortOrderAsc || sort == col.SortOrderDesc) && sort.HasValue())
                        text += img.HasValue() ? string.Format(" <img src=\"{0}\" alt=\"\" />", HttpUtility.HtmlAttributeEncode(img)) : string.Empty;
                }
                string width = string.Empty;
                // Width limits are written only for positive Unit values.
                if (col.MinWidth.Value > 0)
                    width += "min-width:" + col.MinWidth + ";";
                if (col.MaxWidth.Value > 0)
                    width += "max-width:" + col.MaxWidth + ";";
                sb.AppendFormat("<th{0}{1}>{2}</th>", col.CssClass.HasValue() ? " class=\"" + HttpUtility.HtmlAttributeEncode(col.CssClass) + "\"" : "",
                    width.Length > 0 ? " style=\"" + width + "\"" : "", text);
            }
            return sb.ToString();
        }

        #endregion

        #region Postback

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Registering makes the page call LoadPostData on every postback, even when the form
            // holds no field named after the grid.
            if (Page != null)
                Page.RegisterRequiresPostBack(this);
        }

        /// <summary>
        /// Also picks up a sort column's arrow click, posted as the grid's ClientID followed by
        /// "_moveup," or "_movedown," and the row value; its event is raised with the other
        /// changed-data events.
        /// </summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // Replaces any cached list, so the checked rows come from this postback's form.
            _checkedRows = new List<string>();
            ReadPostedRows(postCollection);
            string argument = postCollection["__EVENTARGUMENT"] ?? string.Empty;
            // For ClientID "g1" and argument "g1_moveup,42", the 8-character suffix "_moveup,"
            // plus the 2-character id give offset 10, leaving "42"; "_movedown," is 10 characters.
            if (argument.StartsWith(ClientID + "_moveup,", StringComparison.Ordinal))
                _moveUp = argument.Substring(ClientID.Length + 8);
            else if (argument.StartsWith(ClientID + "_movedown,", StringComparison.Ordinal))
                _moveDown = argument.Substring(ClientID.Length + 10);
            // True makes the page call RaisePostDataChangedEvent later; checked boxes alone do
            // not.
            return _moveUp != null || _moveDown != null;
        }

        public void RaisePostDataChangedEvent()
        {
            // Only one of the two values can be set by a single LoadPostData, so at most one move
            // event is raised.
            if (_moveUp != null && OnMoveItemUp != null)
                OnMoveItemUp(_moveUp);
            if (_moveDown != null && OnMoveItemDown != null)
                OnMoveItemDown(_moveDown);
        }

        /// <summary>
        /// Reads the checkboxes named by the checkbox column (gridname_CB64_ with the id in the
        /// column's Base64 form, or gridname_CB_ with the id as it is) and the selected row field.
        /// </summary>
        protected virtual void ReadPostedRows(NameValueCollection form)
        {
            string cb64 = ClientID + "_CB64_", cb = ClientID + "_CB_";
            foreach (string key in form.AllKeys)
            {
                if (key == null)
                    continue;
                if (key.StartsWith(cb64, StringComparison.Ordinal))
                {
                    // The checkbox name uses '-', '.' and '~' in place of '=', '+' and '/'; they
                    // are swapped back before decoding, e.g. "g1_CB64_MTI-" becomes "MTI=", which
                    // decodes to "12".
                    string enc = key.Substring(cb64.Length).Replace('-', '=').Replace('.', '+').Replace('~', '/');
                    try
                    {
                        // A name that is not valid Base64 is skipped rather than failing the
                        // postback.
                        _checkedRows.Add(Encoding.UTF8.GetString(Convert.FromBase64String(enc)));
                    }
                    catch (FormatException)
                    {
                    }
                }
                else if (key.StartsWith(cb, StringComparison.Ordinal))
                    _checkedRows.Add(key.Substring(cb.Length));
            }
            // The hidden field that RenderContents writes is named by UniqueID; when it is absent
            // the value stays null.
            if (_selectedRow == null)
                _selectedRow = form[UniqueID];
        }

        /// <summary>
        /// "sort:order" sets the sort string and raises SortChanged; "regen" raises RegenerateGrid.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument == null)
                return;
            if (eventArgument.StartsWith("sort:", StringComparison.Ordinal))
            {
                // Stored even when no handler is attached; e.g. "sort:Name DESC" stores "Name
                // DESC".
                SortString = eventArgument.Substring(5);
                if (SortChanged != null)
                    SortChanged(this, new SortChangedEventArgs(SortString));
            }
            else if (eventArgument == "regen")
                OnRegenerateGrid(EventArgs.Empty);
        }

        /// <summary>
        /// Accessible to other types in this assembly, so they can raise RegenerateGrid directly.
        /// </summary>
        protected internal virtual void OnRegenerateGrid(EventArgs e)
        {
            if (RegenerateGrid != null)
                RegenerateGrid(this, e);
        }

        #endregion

        #region Render

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Requesting a postback reference registers the page's postback script, which the
            // header links and row arrows rely on; static grids do not need it.
            if (Page != null && !IsStaticGrid)
                Page.ClientScript.GetPostBackEventReference(this, string.Empty);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Writes ClientID as the id when no ID was assigned, and the class "HyperGrid" when
            // none was set.
            if (ID == null)
                writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            if (!CssClass.HasValue())
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "HyperGrid");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            ArrayList rows = Rows;
            // Converts the absolute SelectedIndex into a position in the stored rows.
            int selected = SelectedIndex - FirstRowNumber;
            if (selected < 0 || selected >= rows.Count)
            {
                selected = -1;
                // If several rows share the selected id, the last match wins because the loop does
                // not stop.
                for (int i = 0; i < rows.Count && SelectedRow.HasValue(); i++)
                    if (((string[])rows[i])[0] == SelectedRow)
                        selected = i;
                if (selected < 0 && UseAutoSelect && !checkedItemsFromPostBack && rows.Count > 0)
                    selected = 0;
            }

            // The "_t" id is what the focus script looks up.
            writer.Write("<table id=\"{0}_t\" class=\"hgTable\" cellspacing=\"0\"", ClientID);
            if (!IsStaticGrid)
            {
                writer.Write(" tabindex=\"0\"");
                if (RightClickCallback.HasValue())
                    writer.Write(" oncontextmenu=\"return {0}(event);\"", HttpUtility.HtmlAttributeEncode(RightClickCallback));
                if (DeleteKeyCallback.HasValue())
                    writer.Write(" onkeydown=\"if (event.keyCode == 46) {{ {0}(); }}\"", HttpUtility.HtmlAttributeEncode(DeleteKeyCallback));
            }
            writer.WriteLine(">");
            // The header comes from the last bind, so a new SortString shows in the links and
            // arrow only after the grid is bound again; it is built now only when no bind stored
            // one.
            writer.WriteLine("<thead><tr>{0}</tr></thead>", ViewState["Header"] ?? BuildHeader());
            writer.WriteLine("<tbody>");
            for (int i = 0; i < rows.Count; i++)
            {
                string[] row = (string[])rows[i];
                // Row element ids use the position in this render, not the row number.
                writer.Write("<tr id=\"{0}_r{1}\" class=\"{2}{3}\"", ClientID, i, row[1], i == selected ? " hgSelected" : "");
                if (!IsStaticGrid)
                {
                    // A click writes the row id into the hidden field before running the preview
                    // script, so the next postback reports that row as SelectedRow.
                    writer.Write(" onclick=\"{0}\"", HttpUtility.HtmlAttributeEncode(string.Format(
                        "document.getElementById('{0}_SelectedRow').value='{1}';{2}", ClientID, HttpUtility.JavaScriptStringEncode(row[0]), row[2])));
                    if (row[3].Length > 0)
                        writer.Write(" ondblclick=\"{0}\"", HttpUtility.HtmlAttributeEncode(row[3]));
                }
                writer.Write(">");
                // Cells start at slot 4, after the id, classes and the two scripts.
                for (int c = 4; c < row.Length; c++)
                    writer.Write(row[c]);
                writer.WriteLine("</tr>");
            }
            writer.WriteLine("</tbody>");
            string footer = (string)ViewState["Footer"];
            if (footer.HasValue())
                writer.WriteLine("<tfoot><tr>{0}</tr></tfoot>", footer);
            writer.WriteLine("</table>");

            if (!IsStaticGrid)
            {
                // Named by the grid's UniqueID, so every postback hands the form to LoadPostData.
                writer.WriteLine("<input type=\"hidden\" id=\"{0}_SelectedRow\" name=\"{2}\" value=\"{1}\" />", ClientID,
                    HttpUtility.HtmlAttributeEncode(selected >= 0 ? ((string[])rows[selected])[0] : SelectedRow), UniqueID);
            }
            string script = (string)ViewState["Script"];
            string preview = string.Empty;
            // A selected row opens in the preview pane through its own click script; otherwise the
            // default page is shown when both it and the callback are set.
            if (selected >= 0)
                preview = ((string[])rows[selected])[2];
            else if (PreviewPaneCallback.HasValue() && previewUrlDefault.HasValue() && !IsStaticGrid)
                preview = string.Format("{0}('{1}');", PreviewPaneCallback, HttpUtility.JavaScriptStringEncode(previewUrlDefault));
            // Non-static grids always get the script block, even with no column script, so the
            // client object exists.
            if (script.HasValue() || preview.Length > 0 || !IsStaticGrid)
            {
                // The grid's client object (HyperGrid in the site's script) answers the button
                // bar's questions about the selected rows and holds the URL columns.
                writer.Write("<script type=\"text/javascript\">");
                // An existing window object with this name is reused instead of replaced.
                writer.Write("var {0} = window.{0} || new HyperGrid('{0}');{1}", ClientID, script);
                writer.Write(preview);
                if (UseAutoFocus && !IsStaticGrid)
                    writer.Write("document.getElementById('{0}_t').focus();", ClientID);
                writer.WriteLine("</script>");
            }
        }

        #endregion
    }
}
