using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// Page links for a paged list, in groups of ten pages. SetupPageLimits gives it the page size
    /// and the item count; StartIndex is the first item of the current page. In PostBack mode a
    /// link posts back the page number, which sets CurrentPageIndex, raises PageChanged and has
    /// the grid named by HyperGridControl regenerate; in the other modes the links are built from
    /// the navigate format strings with the page index as {0}.
    /// </summary>
    [ToolboxData("<{0}:HyperPager runat=server></{0}:HyperPager>")]
    public class HyperPager : WebControl, IPostBackEventHandler
    {
        public enum NavigateModes
        {
            PostBack,
            Manual,
            QueryString,
            UseQueryString = QueryString,
            AlwaysNavigate
        }

        public delegate void PageChangedEventHandler(object sender, PageChangedEventArgs args);

        public class PageChangedEventArgs : EventArgs
        {
            /// <summary>
            /// The page asked for, counted from 1.
            /// </summary>
            public int PageNumber { get; private set; }

            public PageChangedEventArgs(int pageNumber)
            {
                PageNumber = pageNumber;
            }
        }

        public event PageChangedEventHandler PageChanged;

        private const int GroupSize = 10;

        public HyperPager() : base(HtmlTextWriterTag.Div)
        {
            TextPreviousGroup = "&lt;&lt;";
            TextPreviousPage = "&lt;";
            TextNextPage = "&gt;";
            TextNextGroup = "&gt;&gt;";
        }

        #region Properties

        public int ItemsPerPage
        {
            get { return (int)(ViewState["ItemsPerPage"] ?? 10); }
            set { ViewState["ItemsPerPage"] = value; }
        }

        public int CurrentPageIndex
        {
            get { return (int)(ViewState["CurrentPageIndex"] ?? 0); }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        public int TotalItems
        {
            get { return (int)(ViewState["TotalItems"] ?? 0); }
            private set { ViewState["TotalItems"] = value; }
        }

        public int TotalPages
        {
            get { return (int)(ViewState["TotalPages"] ?? 0); }
            set { ViewState["TotalPages"] = value; }
        }

        public int StartIndex
        {
            get { return CurrentPageIndex * ItemsPerPage; }
        }

        public NavigateModes NavigateMode { get; set; }
        public string NavigateQueryFormatString { get; set; }
        public string NavigateQueryFormatStringFirstPage { get; set; }
        public string HyperGridControl { get; set; }
        public string PagerImageFolder { get; set; }

        public string TextFirst { get; set; }
        public string TextPreviousGroup { get; set; }
        public string TextPreviousPage { get; set; }
        public string TextNextPage { get; set; }
        public string TextNextGroup { get; set; }
        public string TextLast { get; set; }

        /// <summary>
        /// Format of the total shown before the links: {0} is the item count, {1} the page count.
        /// </summary>
        public string TextTotalFormatString { get; set; }

        #endregion

        /// <summary>
        /// Takes the page size and the item count, and moves the current page back onto the last
        /// page when the list got shorter.
        /// </summary>
        public void SetupPageLimits(int itemsPerPage, int totalItems)
        {
            ItemsPerPage = itemsPerPage;
            TotalItems = totalItems;
            TotalPages = itemsPerPage > 0 ? (totalItems + itemsPerPage - 1) / itemsPerPage : 0;
            if (CurrentPageIndex >= TotalPages)
                CurrentPageIndex = Math.Max(0, TotalPages - 1);
            if (CurrentPageIndex < 0)
                CurrentPageIndex = 0;
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            int page;
            if (!int.TryParse(eventArgument, out page))
                return;
            CurrentPageIndex = Math.Max(0, page - 1);
            if (PageChanged != null)
                PageChanged(this, new PageChangedEventArgs(page));
            HyperGrid grid = FindGrid();
            if (grid != null)
                grid.OnRegenerateGrid(EventArgs.Empty);
        }

        private HyperGrid FindGrid()
        {
            if (string.IsNullOrEmpty(HyperGridControl))
                return null;
            HyperGrid grid = NamingContainer == null ? null : NamingContainer.FindControl(HyperGridControl) as HyperGrid;
            return grid ?? FindGrid(Page);
        }

        private HyperGrid FindGrid(Control parent)
        {
            if (parent == null)
                return null;
            foreach (Control c in parent.Controls)
            {
                HyperGrid grid = c as HyperGrid;
                if (grid != null && (grid.ClientID == HyperGridControl || grid.ID == HyperGridControl))
                    return grid;
                grid = FindGrid(c);
                if (grid != null)
                    return grid;
            }
            return null;
        }

        private string PageUrl(int pageIndex)
        {
            if (NavigateMode == NavigateModes.PostBack)
                return Page.ClientScript.GetPostBackClientHyperlink(this, (pageIndex + 1).ToString());
            if (pageIndex == 0 && !string.IsNullOrEmpty(NavigateQueryFormatStringFirstPage))
                return NavigateQueryFormatStringFirstPage;
            return string.Format(NavigateQueryFormatString ?? string.Empty, pageIndex);
        }

        private void RenderLink(HtmlTextWriter writer, string cssClass, int pageIndex, string text, string image)
        {
            if (string.IsNullOrEmpty(text))
            {
                if (string.IsNullOrEmpty(PagerImageFolder))
                    return;
                text = string.Format("<img src=\"{0}{1}.gif\" alt=\"\" />", HttpUtility.HtmlAttributeEncode(PagerImageFolder), image);
            }
            writer.Write("<a class=\"{0}\" href=\"{1}\">{2}</a> ", cssClass, HttpUtility.HtmlAttributeEncode(PageUrl(pageIndex)), text);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ("HyperPager " + CssClass).Trim());
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int pages = TotalPages, current = Math.Min(CurrentPageIndex, Math.Max(0, pages - 1));
            if (!string.IsNullOrEmpty(TextTotalFormatString))
                writer.Write("<span class=\"hpTotal\">{0}</span> ", string.Format(TextTotalFormatString, TotalItems, pages));
            if (pages <= 1)
                return;

            int groupStart = current / GroupSize * GroupSize;
            int groupEnd = Math.Min(pages, groupStart + GroupSize);
            if (current > 0)
            {
                RenderLink(writer, "hpFirst", 0, TextFirst, "first");
                if (groupStart > 0)
                    RenderLink(writer, "hpPrevGroup", groupStart - 1, TextPreviousGroup, "prevgroup");
                RenderLink(writer, "hpPrev", current - 1, TextPreviousPage, "prev");
            }
            for (int i = groupStart; i < groupEnd; i++)
            {
                if (i == current)
                    writer.Write("<span class=\"hpCurrent\">{0}</span> ", i + 1);
                else
                    RenderLink(writer, "hpPage", i, (i + 1).ToString(), null);
            }
            if (current < pages - 1)
            {
                RenderLink(writer, "hpNext", current + 1, TextNextPage, "next");
                if (groupEnd < pages)
                    RenderLink(writer, "hpNextGroup", groupEnd, TextNextGroup, "nextgroup");
                RenderLink(writer, "hpLast", pages - 1, TextLast, "last");
            }
        }
    }
}
