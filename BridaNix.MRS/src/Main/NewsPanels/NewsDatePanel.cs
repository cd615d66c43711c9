/*
 * Side panel that shows a news item's event date, converted to the portal user's time zone, and
 * hides itself when the item has no event date.
 */
namespace BridaNix.MRS.Main.NewsPanels
{
    #region Using Directives
    using System;
    using System.Web.UI;
    using BridaNix.MRS.HelperClasses;
    #endregion Using Directives

    public class NewsDatePanel : NewsItemSideControlBase
    {
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // DateTime.MinValue marks an unset event date, so such items render no panel.
            Visible = TheNewsItem.EventDateUTC != DateTime.MinValue;
            // The {0:D} {0:t} format writes the local date in long form followed by the short
            // time.
            Title = String.Format("{0:D} {0:t}", UserHelper.PortalUser.TimeZone.ConvertFromUtc(TheNewsItem.EventDateUTC));
            
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            base.RenderChildren(writer);
        }
    }
}
