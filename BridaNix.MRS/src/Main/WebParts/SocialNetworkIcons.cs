/*
 * Renders a share drop-down menu with one entry per configured social site, each opening a popup
 * that carries this page's link and title. OnLoad first settles the page link: a value that was
 * set, a rewrite URL from the request items, or the request URL. It then turns the comma-separated
 * site names into copies of the default site definitions with their URL placeholders filled in.
 * OnPreRender turns that list into menu items, and when no site matched, the control hides itself
 * and its menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using BridaNix.HelperClasses.SocialNetworks;
using BridaNix.MRS.Common.Controls;
using World = BridaNix.Data.World;
namespace BridaNix.MRS.Main.WebParts
{
    public class SocialNetworkIcons : System.Web.UI.Control
    {
        private string[] socialSiteNames;
        private HyperInlineMenu Menu;
        
        public SocialNetworkIcons()
        {
            // The menu is created and added to Controls in the constructor, so it exists before
            // OnLoad and OnPreRender use it.
            Menu = new HyperInlineMenu() { Text = Data.GlobalStrings.Share, CssClass = "drop-menu", IgnoreScrollPos = true };
            this.Controls.Add(Menu);
        }

        public string MyPageLink { private get; set; }
        public string MyPageLinkShort
        {
            get
            {
                int index = MyPageLink.LastIndexOf('/');
                if (index < 1)
                    return MyPageLink;

                return MyPageLink.Substring(0, index) + "/view.aspx";                
            }
        }

        public string MyPageTitle { private get; set; }
        protected List<Social> socials = new List<Social>();
        /// <summary>
        /// Empty entries are dropped, so "a,,b," yields the two names a and b.
        /// </summary>
        public string SocialSiteNames { set { this.socialSiteNames = value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries); } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.SetMyPageLink();

            // SetMyPageLink always leaves a non-empty link, so in practice this throws only when
            // MyPageTitle was never set.
            if (MyPageLink == null || MyPageTitle == null)
                throw new Exception("The SocialNetworkIcons control requires you to provide values for the properties: MyPageTitle and SocialSiteNames");

            if (socialSiteNames != null && socialSiteNames.Length > 0)
            {
                socials = new List<Social>();
                SocialCollection col = SocialCollection.DefaultSocialList;
                foreach (string name in socialSiteNames)
                {
                    var s = col[name];
                    if (s != null)
                    {
                        // A new Social is built so that the placeholder replacement edits this
                        // control's copy, not the entry in the default list; names not found in
                        // that list are skipped.
                        var s2 = new Social(s.ShortName, s.DisplayName, s.ImageFile, s.Url);
                        s2.Url = s2.Url.Replace("{LINK}", HttpUtility.UrlEncode(MyPageLink))
                            .Replace("{SHORTLINK}", HttpUtility.UrlEncode(MyPageLinkShort))
                            .Replace("{TITLE}", HttpUtility.UrlEncode(MyPageTitle));

                        socials.Add(s2);
                    }
                }
            }

            if (socials.Count == 0)
            {
                this.Menu.Visible = false;
                this.Visible = false;
            }
        }

        private void SetMyPageLink()
        {
            if (!string.IsNullOrEmpty(MyPageLink))
                return;

            // MyPageLink wasn't set, so set it automatically
            var serverRewriteUrl = System.Web.HttpContext.Current.Items["HTTP_X_REWRITE_URL"] as string;
            if (!string.IsNullOrEmpty(serverRewriteUrl))
            {
                var returnStr = new StringBuilder();
                returnStr.Append(Page.Request.IsSecureConnection ? "https://" : "http://");
                returnStr.Append(Page.Request.Url.Host);

                if (Page.Request.Url.Port != 80)
                    returnStr.AppendFormat(":{0}", Page.Request.Url.Port);

                returnStr.Append(serverRewriteUrl);

                MyPageLink = returnStr.ToString();
                return;
            }
            
            MyPageLink = Page.Request.Url.AbsoluteUri;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            if (socialSiteNames.Length <= 0)
                return;

            // Items are sorted by display name, and each one runs GenericPopup in the browser with
            // the filled-in site URL in an 800 by 600 window.
            foreach (var s in socials.OrderBy(p => p.DisplayName))
            {
                Menu.Items.Add(new HyperMenuItem() { Text = s.DisplayName, ClientSideCommand = string.Format("GenericPopup('{0}', '', 'width=800,height=600');", s.Url) });
            }
        }
    }
}
