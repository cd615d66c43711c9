/*
 * Fills a public help pop-up with three links that open in a new window (help for the calling
 * page, the help contents and help search) and a product name line. The page named by the url
 * query value is normalized and passed to UrlFactory.GetHelpURL. The contents link passes an empty
 * string and the search link passes "search".
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.Popups
{
    public class frmHelp : CustomPage
    {
        protected EvbeDex.Web.Controls.ButtonBarIcon CancelButton;
        protected System.Web.UI.WebControls.Label InjectScript;
        protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
        protected System.Web.UI.WebControls.Literal HelpForThisPage;
        protected System.Web.UI.WebControls.Literal HelpContents;
        protected System.Web.UI.WebControls.Literal HelpSearch;

        protected System.Web.UI.WebControls.Literal ProductName;
        protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;
        protected System.Web.UI.HtmlControls.HtmlAnchor STLink;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            PopupStyle = PopupType.Public;
            string url = Request.QueryString["url"];

            if (string.IsNullOrEmpty(url))
                url = "";
            // A missing url becomes empty so Trim is safe. Spaces and slashes are stripped from
            // both ends only, and the text is lower-cased, so " /Chat/List/ " becomes "chat/list".
            url = url.Trim(new char[] { ' ', '/' }).ToLowerInvariant();

            // Each anchor is built by hand: {0} is the localized caption and {1} is the URL.
            HelpForThisPage.Text = string.Format("<a target=\"_blank\" href=\"{1}\">{0}</a>", Strings.Menu.HelpForThisPage, UrlFactory.GetHelpURL(url));
            HelpContents.Text = string.Format("<a target=\"_blank\" href=\"{1}\">{0}</a>", Strings.Menu.HelpTopics, UrlFactory.GetHelpURL(""));
            HelpSearch.Text = string.Format("<a target=\"_blank\" href=\"{1}\">{0}</a>", Strings.Menu.HelpSearch, UrlFactory.GetHelpURL("search"));

            ProductName.Text = ProductNameAndVersion.GetRenderedString(3, true);


        }
    }
}
