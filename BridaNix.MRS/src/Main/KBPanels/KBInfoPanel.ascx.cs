/*
 * Renders a knowledge-base article's side panel as a two-column HTML table. Everyone sees the ID
 * and the created and modified dates, while visibility, draft status and last-review date appear
 * only for local agents. OnLoad sets the panel title, and RenderChildren writes each row through
 * WriteValue.
 */
using System;
using System.Web.UI;
using BridaNix.Data;

namespace BridaNix.MRS.Main.KBPanels
{
    public class KBInfoPanel : KBArticleSideControlBase
    {
        protected override void OnLoad(EventArgs e)
        {
            this.Title = Strings.Main.KBPanels.KBInfoPanel.Title; // Make sure it's always a local string;
            base.OnLoad(e);
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            writer.Write("<table class='cDataTable'>");
            WriteValue(writer, GlobalStrings.ArticleID, TheArticle.KbArticleID.ToString());

            if (BridaNix.MRS.HelperClasses.UserHelper.PortalUser.IsLocalAgent)
                WriteValue(writer, Strings.Main.KBPanels.KBInfoPanel.Visibility, TheArticle.IsPrivate ? Strings.Main.KBPanels.KBInfoPanel.Private : Strings.Main.KBPanels.KBInfoPanel.Public);
            if (BridaNix.MRS.HelperClasses.UserHelper.PortalUser.IsLocalAgent)
                WriteValue(writer, GlobalStrings.Status, TheArticle.IsDraft ? Strings.Main.KBPanels.KBInfoPanel.Draft : Strings.Main.KBPanels.KBInfoPanel.Published);
            // Dates are stored in UTC and converted to the portal user's time zone before the
            // short date is taken, so a 23:30 UTC creation shows as the next day for a user at
            // UTC+2.
            WriteValue(writer, Strings.Main.KBPanels.KBInfoPanel.Created, BridaNix.MRS.HelperClasses.UserHelper.PortalUser.TimeZone.ConvertFromUtc(TheArticle.DateCreatedUTC).ToShortDateString());
            WriteValue(writer, Strings.Main.KBPanels.KBInfoPanel.Modified, BridaNix.MRS.HelperClasses.UserHelper.PortalUser.TimeZone.ConvertFromUtc(TheArticle.DateModifiedUTC).ToShortDateString());
            // The check compares UTC calendar dates, not converted ones: a review on the same UTC
            // day as the last modification adds no row.
            if (BridaNix.MRS.HelperClasses.UserHelper.PortalUser.IsLocalAgent && TheArticle.DateModifiedUTC.Date != TheArticle.DateLastReviewedUTC.Date)
                WriteValue(writer, Strings.Main.KBPanels.KBInfoPanel.LastReviewed, BridaNix.MRS.HelperClasses.UserHelper.PortalUser.TimeZone.ConvertFromUtc(TheArticle.DateLastReviewedUTC).ToShortDateString());
            writer.Write("</table>");
        }

        protected void WriteValue(HtmlTextWriter writer, string label, string value)
        {
            // Each call writes one row, with the label in the left cell and the value in the
            // right.
            writer.Write("<tr><td class='LongLabel'>{0}</td><td class='ar'>{1}</td></tr>", label, value);
        }
    }
}
