namespace BridaNix.MRS.Main.KBPanels
{
    using System;
    using System.ComponentModel;
    using System.Web;
    using System.Web.UI;
    using EvbeDex.Web;
    using EvbeDex.Web.Controls;
    using BridaNix.Data;
    using BridaNix.Data.Enums;
    using KBContentPanelStrings = BridaNix.Data.Strings.Main.KBPanels.KBContentPanel;

    #region Class KBContentPanel
    /// <summary>
    /// Represents the Sidebar module that displays KB Articles, if the page they're on is opened directly
    /// </summary>
    public class KBContentPanel : KBArticleSideControlBase
    {
        /// <summary>
        /// Set up back buttons and event handlers
        /// </summary>
        /// <param name="e">The event args</param>
        protected override void OnInit(EventArgs e)
        {
            // The button is added in OnInit, before base.OnInit, so it is in the control tree
            // early enough for its Click postback to reach BackButton_Click.
            Controls.Add(BackButton);

            // Set the Body Class for this module to be used in the First Panel of a 3 Column layout
            BodyClass = "cBody3";

            BackButton.ID = "BackButton";
            BackButton.Text = GlobalStrings.BackToResults;
            BackButton.Click += BackButton_Click;

            base.OnInit(e);
        }

        /// <summary>
        /// Indicates if the referenced KB Document was opened from the results page of a KB Search. Property bound to the ViewState
        /// Used to determine if a back button back to search results should be displayed on the page or not.
        /// </summary>
        [Category("Appearance"), Bindable(true), DefaultValue("")]
        public string KBFromSearch
        {
            // Reads null until something sets it, despite the DefaultValue attribute, and
            // OnPreRender treats null the same as "false".
            get { return (string)ViewState["KBFromSearch"]; }
            set { ViewState["KBFromSearch"] = value; }
        }

        /// <summary>
        /// Perform page-specific logic on the PreRender event
        /// </summary>
        /// <param name="e">The event arguements</param>
        protected override void OnPreRender(EventArgs e)
        {
            // If the user clicked on the Article from a Search Results list, show the back button, otherwise don't show it
            if (KBFromSearch == null || KBFromSearch.ToLowerInvariant().Trim() == "false")
                BackButton.Visible = false;

            // Title is set after base.OnPreRender and needs TheArticle.Subject to be non-null, or
            // Trim throws.
            base.OnPreRender(e);

            Title = TheArticle.Subject.Trim();
        }

        /// <summary>
        /// Render the control to the output parameter specified.
        /// </summary>
        /// <param name="writer">The HTML writer to write out to</param>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            // Open up the control
            writer.Write("<div class='KBContentBody'>");

            // The body is checked for content first, so a body holding only spaces, line breaks or
            // empty paragraphs shows the NoData text instead.
            string body = GetCheckedText(TheArticle.Body).Trim();
            if (body.Length > 3)
            {
                // Only an exact "<p>" or "<P>" at the start gets the 'top' class, e.g. "<p>Hi</p>"
                // becomes "<p class='top'>Hi</p>". A tag such as "<p style=...>" passes through
                // untouched.
                if (body.StartsWith("<p>") || body.StartsWith("<P>"))
                {
                    writer.Write("<p class='top'>");
                    writer.Write(body.Substring(3));
                }
                else
                { writer.Write(body); }
            }
            else
            { writer.Write(body); }

            // RenderChildren is overridden, so child controls are not rendered by the base. The
            // button has to be written here by hand, and only when OnPreRender left it visible.
            if (BackButton.Visible)
            {
                writer.Write("<br /><br />");
                BackButton.RenderControl(writer);
                writer.Write("<br />");
            }

            // Close up the control
            writer.Write("</div>");
        }

        /// <summary>
        /// Handles the Click event of the BackButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void BackButton_Click(object sender, EventArgs e)
        {
            // The session value holds query pairs split by '|', e.g. "q=vpn|page=2" becomes
            // "?q=vpn&page=2". With no session value, the search page opens without a query
            // string.
            string[] getParams = HttpContext.Current.Session["KBSearchSessionReturn"] != null ? HttpContext.Current.Session["KBSearchSessionReturn"].ToString().Split('|') : new string[0];

            string getPrefix = "";
            for (int i = 0; i < getParams.Length; i++)
            {
                getPrefix += (i == 0 ? "?" : "&") + getParams[i];
            }

            string url = WebPath.VirtualAppPath + "Main/frmKBSearch.aspx" + getPrefix;

            // Response.Redirect(url) ends the response, so nothing after it runs.
            HttpContext.Current.Response.Redirect(url);
        }

        /// <summary>
        /// Return a no-data text if the text is empty
        /// </summary>
        /// <param name="bodyText">The body text to check</param>
        /// <returns>A no-data text if no real data or returns the input</returns>
        private string GetCheckedText(string bodyText)
        {
            // The lowered, stripped copy is used only for the emptiness test, and the original
            // text is returned unchanged. Lowering first lets "<BR>" and "<P>" match. A null
            // bodyText throws here.
            string text = bodyText.Trim().ToLowerInvariant();
            // html space
            text = text.Replace("&nbsp;", "");
            // carriage returns &linefeeds
            text = text.Replace("\r", "");
            text = text.Replace("\n", "");
            // paragraphs
            text = text.Replace("<p>", "");
            text = text.Replace("</p>", "");
            // line breaks
            text = text.Replace("<br />", "");
            text = text.Replace("<br>", "");
            text = text.Replace("<br/>", "");

            if (String.IsNullOrEmpty(text))
                return KBContentPanelStrings.NoData;
            else
                return bodyText;
        }


        /// <summary>
        /// The Back Button
        /// </summary>
        public SimpleButton BackButton = new SimpleButton();
    }
    #endregion
}
