using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace BridaNix.MRS.Main.NewsPanels
{
    /// <summary>
    /// NewsSubjectPanel displays the Subject of an individual newsItem
    /// </summary>
    public class NewsSubjectPanel : NewsItemControlBase
    {
        /// <summary>
        /// Checks if there is a Subject to display
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Set after base.OnPreRender, so the panel hides itself when Subject is null or empty;
            // a subject of only spaces still shows.
            Visible = !String.IsNullOrEmpty(TheNewsItem.Subject);
        }

        /// <summary>
        /// Renders the Subject of the news item
        /// </summary>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            // Child controls render before the subject div.
            base.RenderChildren(writer);

            writer.Write("<div class='NewsReaderSubject'>");
            writer.Write(TheNewsItem.Subject);
            writer.Write("</div>");
        }
    }
}
