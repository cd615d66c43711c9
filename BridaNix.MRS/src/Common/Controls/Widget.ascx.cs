/*
 * Renders one note-style card by writing a single formatted HTML string, and sorts cards newest
 * first by SortDate. Properties set before rendering choose the color class, headers, avatar,
 * optional menu, sub-header rows, body, collapse toggles and up/down navigation links. OnLoad adds
 * the menu as a child control so it takes part in the page lifecycle. RenderControl fills a
 * sixteen-slot template and writes it directly, without calling the base rendering. Header,
 * sub-header, content and image values are inserted into the markup unchanged.
 */
using System;
using System.Text;
using System.Web.UI;

using EvbeDex.Web.WebControls;

using System.IO;
using System.Collections.Generic;
using EvbeDex.MasterPages.V5;
using EvbeDex.Common.XSS;

namespace BridaNix.MRS.Common.Controls
{
    [ToolboxData("<{0}:Widget runat=server></{0}:Widget>"), ParseChildren(true), PersistChildren(false), System.Drawing.ToolboxBitmap(typeof(System.Web.UI.WebControls.Image))]
    public class Widget : System.Web.UI.Control, INamingContainer, IComparable<Widget>
    {
        public struct SubHeader
        {
            public string Header { get; set; }
            public string Content { get; set; }
        }

        /// <summary>
        /// Chains to the menu constructor, leaving Menu null and Color Gray.
        /// </summary>
        public Widget() : this(null) { }

        public Widget(EvbeDex.Web.WebControls.LiteMenu Menu)
        {
            this.Menu = Menu;
            this.Color = WidgetColorTypes.Gray;
        }

        public string HeaderText1 { get; set; }
        public string HeaderText2 { get; set; }
        public string HeaderText3 { get; set; }
        public List<SubHeader> SubHeaderRows { get; set; }

        public bool IsCollapsable { get; set; }
        public bool IsExpanded { get; set; }

        public string Content { get; set; }

        public string CssClass { get; set; }
        public string Image { get; set; }

        public LiteMenu Menu { get; set; }
        public WidgetColorTypes Color { get; set; }
        public DateTime SortDate { get; set; }
        public string Group { get; set; }


        public bool IsHidden { get; set; }

        // Sidebar Navigation
        public int? NavigationItem { get; set; }
        public bool IsLastItem { get; set; }

        /// <summary>
        /// Example: for a later SortDate, CompareTo gives 1, which is negated to -1, so the later
        /// card sorts first.
        /// </summary>
        public int CompareTo(Widget other)
        {
            // Sort DESC (Newest to Oldest)
            return -1 * this.SortDate.CompareTo(other.SortDate);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            if (Menu != null)
            {
                // The menu becomes a child only if it is assigned before load; RenderControl still
                // renders it manually into the template.
                Menu.EnableViewState = true;
                this.Controls.Add(Menu);
            }

            base.OnLoad(e);
        }
        public override void RenderControl(HtmlTextWriter writer)
        {
            // Slots: {0} color class, {1} avatar, {2}/{3} headers, {4} toggles, {5} menu, {6} body
            // id, {7} body style, {8} sub-header rows, {9} body, {10} group class, {11} hidden
            // style, {12} the local style string (which stays empty), {13}/{14} arrows, {15}
            // ClientID.
            string widgetBody =
                "<div id=\"{15}\" class=\"{0}{10}\"{11}><div class=\"headingarea\">{1}<div class=\"menu\">{4}{13}{14}{5}{12}</div>{2}{3}</div><div class=\"bodyarea\"{6}{7}>{8}{9}</div></div>";

            // Sidebar navigation is enabled - add an anchor
            if (this.NavigationItem != null)
                widgetBody = "<a id=\"Widget_" + this.NavigationItem.Value.ToString() + "\"></a>" + widgetBody;

            // Determine the CSS for the note type
            string noteCSS = "note";
            // Only the value "FeedbackReply" has any effect; any other CssClass is ignored, and
            // the color decides the class.
            if(this.CssClass == "FeedbackReply")
            {
                noteCSS = "FeedbackReply";
            }
            else 
            {
                switch (this.Color)
                {
                    case WidgetColorTypes.Green:
                        noteCSS = "draft";
                        break;
                    case WidgetColorTypes.Blue:
                        noteCSS = "replyout";
                        break;
                    case WidgetColorTypes.Yellow:
                        noteCSS = "replyin";
                        break;
                    case WidgetColorTypes.Gray:
                    default:
                        noteCSS = "note";
                        break;
                }
            }

            // get header 1
            string h1 = "";
            if (!string.IsNullOrEmpty(this.HeaderText1))
                h1 = string.Format("<h2>{0}</h2>", this.HeaderText1);

            // get header 2
            string h2 = "";
            if (!string.IsNullOrEmpty(this.HeaderText2))
                h2 = string.Format("<h3>{0}</h3>", this.HeaderText2);


            string widgetToggles = ""; // default is not collapsed
            string widgetStyle = "";
            // On a first load with IsExpanded true, the collapse icon and the body are shown and
            // the expand icon is hidden. On a postback, or when IsExpanded is false, the expand
            // icon shows and both the collapse icon and the body are hidden.
            if (IsCollapsable)
            {
                // This is for collapsing the widget. It's a set height, and the inside is hidden from view with a style="overflow-y:hidden;
                // The plus and minus icon change depending on if the div is expanded or collapsed.
                widgetToggles = string.Format("<span class=\"WidgetSizerContainer\"><span id=\"collapse{0}\" class=\"WidgetCollapse\"{1}></span><span id=\"expand{0}\" class=\"WidgetExpand\"{2}></span></span>", this.ClientID, this.IsExpanded && !Page.IsPostBack ? "" : " style=\"display: none\"", (!this.IsExpanded) || Page.IsPostBack ? "" : " style=\"display: none\"");
                if (this.IsExpanded == false || Page.IsPostBack) widgetStyle = " style=\"display:none;\"";
            }

            string upArrow = "";
            
            if (this.NavigationItem != null)
            {
                // Item 0 gets no up arrow; item n links to Widget_(n-1).
                if (this.NavigationItem.Value > 0)
                    upArrow = string.Format("<a href=\"#\" class=\"boxicon up\" onclick=\"scrollToItem('Scrollable', 'Widget_{0}', 500);\"></a>", this.NavigationItem.Value - 1);
            }

            string downArrow = "";
            // The caller must set IsLastItem on the final card; otherwise it links down to an
            // anchor that does not exist.
            if (this.NavigationItem != null && !this.IsLastItem)
            {
                downArrow = string.Format("<a href=\"#\" class=\"boxicon down\" onclick=\"scrollToItem('Scrollable', 'Widget_{0}', 500);\"></a>", this.NavigationItem.Value + 1);
            }

            // get menu
            string menuString = "";
            // The menu is left out when it has no items or when the page's master is
            // CustomerEntry.
            if (this.Menu != null && this.Menu.Items.Count > 0 && !(Page.Master is CustomerEntry))
            {
                this.Menu.CssClass = "litemenu";
                var lm = new StringBuilder(); //create new string builder
                var vw = new StringWriter(lm); //create new string writer pointing at the string builder
                var tw = new HtmlTextWriter(vw); //create new html text writer pointing at the string writer
                // Rendering into a string buffer lets the menu HTML sit inside the template's menu
                // div instead of being written separately.
                this.Menu.RenderControl(tw);
                menuString = string.Format("{0}", lm);
            }

            // get body items
            string bodyID = "";
            string bodyContent = "";

            // Whitespace-only content counts as empty and gets no body id. The id prefix tells
            // collapsible bodies ("bodydiv") apart from the others ("bodyncdiv").
            if (!String.IsNullOrEmpty(this.Content) && this.Content.Trim().Length > 0)
            {
                bodyID = string.Format(" id=\"{0}\"", (IsCollapsable) ? "bodydiv" + this.ClientID : "bodyncdiv" + this.ClientID);
                bodyContent = string.Format("<div>{0}</div>", this.Content);
            }

            // Generate the subheader rows for stuff like: to:, cc:, bcc:, etc.
            string subheaderRows = "";

            if (SubHeaderRows != null && SubHeaderRows.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                 
                foreach (var row in SubHeaderRows)
                {
                    // Each row becomes one paragraph with a bold "Header:" label followed by its
                    // content.
                    sb.AppendFormat("<p class=\"extras\"><strong>{0}:</strong>{1}</p>", row.Header, row.Content);
                }

                subheaderRows = string.Format("{0}", sb);
            }
           
            
            string group = "";
            if (!String.IsNullOrEmpty(this.Group))
                group = " " + this.Group;

            string style = "";
            string img = "";

            if (this.Image.HasValueTrimmed())
                img = "<img src='" + this.Image + "' alt=\"Agent Avatar\"/>";

            writer.Write(string.Format(widgetBody,
                                       noteCSS,
                                       img,
                                       h1,
                                       (!string.IsNullOrEmpty(HeaderText2)) ? h2:"",
                                       widgetToggles,
                                       menuString,
                                       bodyID,
                                       widgetStyle,
                                       subheaderRows,
                                       bodyContent,
                                       group,
                                       (IsHidden) ? " style=\"display: none\"" : "",
                                       style,
                                       upArrow,
                                       downArrow,
                                       this.ClientID
                                       ));
        }
    }

}
