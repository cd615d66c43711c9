using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using static BridaNix.Data.Strings.Main.NewsPanels;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Main.NewsPanels
{
	/// <summary>
	/// User control to display the body of a news item.
	/// </summary>
    public class NewsBodyPanel : NewsItemSideControlBase
	{
        protected override void OnInit(EventArgs e)
        {
            // BodyClass is set before base.OnInit, which may rely on it.
            BodyClass = "cBody3";
            base.OnInit(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // The title is set after base.OnPreRender, so this subject wins over any title the
            // base class sets.
            Title = TheNewsItem.Subject;
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            writer.Write("<div class='NewsReaderSubject'>");
            // The event time is stored in UTC and shown in the portal user's time zone as a long
            // date followed by a short time.
            writer.Write(string.Format("{0:D} {0:t}", UserHelper.PortalUser.TimeZone.ConvertFromUtc(TheNewsItem.EventDateUTC)));
            writer.Write("</div>");
            writer.Write("<div class='NewsReaderBody'>");
            string checkedTxt = GetCheckedText(TheNewsItem.Body);
            // A body with a leading <p> has that tag swapped for one carrying the 'top' class, and
            // the rest of the text is written unchanged. The match is case-sensitive, so only
            // "<p>" and "<P>" count.
            if (checkedTxt.Length > 3)
            {
                string beginning = checkedTxt.Substring(0, 3);
                if (beginning == "<p>" || beginning == "<P>")
                {
                    writer.Write("<p class='top'>");
                    writer.Write(checkedTxt.Substring(3));
                }
                else
                {
                    writer.Write(checkedTxt);
                }
            }
            else
            {
                writer.Write(checkedTxt);
            }

            writer.Write("</div>");
            base.RenderChildren(writer);
        }

        private string GetCheckedText(string bodyText)
        {
            // The lowercased, stripped copy is used only to test for emptiness. If the body holds
            // only whitespace, &nbsp;, line breaks or empty p/br tags, the NoData text is shown in
            // its place. Otherwise the original body is returned untouched.
            var removedBody = bodyText.Trim().ToLowerInvariant();
            removedBody = removedBody
              .Replace("&nbsp;", "")
              .Replace("\r", "")
              .Replace("\n", "")
              .Replace("<p>", "")
              .Replace("</p>", "")
              .Replace("<br />", "")
              .Replace("<br>", "")
              .Replace("<br/>", "");

            if (string.IsNullOrEmpty(removedBody))
               return global::BridaNix.Data.Strings.Main.NewsPanels.NewsBodyPanel.NoData;
            else
               return bodyText;
        }
	}
}
