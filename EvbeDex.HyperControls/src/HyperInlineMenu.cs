using System.Web;
using System.Web.UI;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// A menu that sits in the page as a titled link and drops its items down from there.
    /// </summary>
    [ToolboxData("<{0}:HyperInlineMenu runat=server></{0}:HyperInlineMenu>")]
    public class HyperInlineMenu : HyperMenu
    {
        public HyperInlineMenu()
        {
            Options.IsContextMenu = true;
        }

        /// <summary>
        /// The title link's text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Places the drop-down without the page's scroll offset.
        /// </summary>
        public bool IgnoreScrollPos { get; set; }

        /// <summary>
        /// Places the drop-down relative to the offset parent of the title.
        /// </summary>
        public bool UseOffsetPosition { get; set; }

        public int zIndex { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div class='hmInline {0}' id='{1}_wrap' data-ignorescroll='{2}' data-offset='{3}'{4}>",
                CssClass, ClientID, IgnoreScrollPos.ToString().ToLowerInvariant(), UseOffsetPosition.ToString().ToLowerInvariant(),
                zIndex != 0 ? " style='z-index:" + zIndex + "'" : "");
            writer.Write("<a class='hmInlineTitle' href='#'>{0}</a>", HttpUtility.HtmlEncode(Text));
            base.Render(writer);
            writer.WriteLine("</div>");
        }
    }
}
