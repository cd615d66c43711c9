using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;
using BridaNix.Data.Attributes;
using BridaNix.Data.Helpers;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;
using EvbeDex.Web.Controls;

namespace BridaNix.MRS.Modals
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
        protected System.Web.UI.WebControls.Literal Copyright;
        protected System.Web.UI.WebControls.Literal WebsiteLink;

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Help;

            //allow lowercase for all url ignoring case, trim slash for all help links, BridaNix help content uses page url without the forward slash
            string url = Request.QueryString["url"];
            // A missing url becomes empty, which is the same argument the contents link is built
            // with below.
            if (String.IsNullOrEmpty(url))
                url = "";
            // Spaces and slashes are trimmed from both ends and the result is lower-cased, e.g.
            // "/Tickets/List.aspx " becomes "tickets/list.aspx".
            url = url.Trim(' ', '/').ToLowerInvariant();

            HelpForThisPage.Text = String.Format(@"<a target=""_blank"" href=""{1}"">{0}</a>", Strings.Menu.HelpForThisPage, UrlFactory.GetHelpURL(url));
            HelpContents.Text = String.Format(@"<a target=""_blank"" href=""{1}"">{0}</a>", Strings.Menu.HelpTopics, UrlFactory.GetHelpURL(""));
            HelpSearch.Text = String.Format(@"<a target=""_blank"" href=""{1}"">{0}</a>", Strings.Menu.HelpSearch, UrlFactory.GetHelpURL("search"));

            if (GlobalSettings.WebConfigOption_RestrictionsMode == GlobalSettings.RestrictionType.BridaNix)
            {
                Copyright.Text = ResourceManager.CopyrightHtml;
                WebsiteLink.Text = @"<a runat=""server"" id=""STLink"" target=""_blank"" href=""http://www.helpdesk.example"">http://www.helpdesk.example</a>";
            }
            else
            {
                Copyright.Text = ResourceManager.CopyrightHtml;
                WebsiteLink.Text = @"<a runat=""server"" id=""STLink"" target=""_blank"" href=""http://www.vendor.example"">http://www.vendor.example</a>";
            }
            ProductName.Text = ProductNameAndVersion.GetRenderedString(ProductNameAndVersion.ProductName.BridaNix, true, true);
        }
    }
}
