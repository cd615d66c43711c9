/*
 * Renders share links for a chosen list of social sites, as an icons-only table, an icon-and-name
 * table, or a bulleted list. SocialSiteNames takes comma-separated text. OnLoad fills in the page
 * link when it is unset, takes each named site from the default list, and replaces the {LINK} and
 * {TITLE} placeholders with URL-encoded values. RenderChildren writes the markup after any child
 * controls, choosing the layout from RenderAsTable and IncludeTextInTable.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.HelperClasses.SocialNetworks;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls
{
    public class SocialNetworkIcons: System.Web.UI.WebControls.WebParts.WebPart
    {
        /// <summary>
        /// Starts empty. OnLoad replaces it when site names are given, and RenderChildren reads it.
        /// </summary>
        protected SocialCollection socials = new SocialCollection();

        /// <summary>
        /// Mono's WebPart leaves Direction unimplemented (it throws when the part's tag is
        /// written); the part keeps the page's direction.
        /// </summary>
        public override ContentDirection Direction { get { return ContentDirection.NotSet; } set { } }
        /// <summary>
        /// The number of icons per row in the icons-only table. It is used as a divisor there, so
        /// it must be non-zero when that layout has sites.
        /// </summary>
        public int TableColumns = 5;
        public bool RenderAsTable;
        public bool IncludeTextInTable = true;
        public string MyPageLink { private get; set; }
        public string MyPageTitle { private get; set; }
        private string[] socialSiteNames;
        /// <summary>
        /// Splits on commas and drops empty entries, so "a,,b," yields two names. Names are not
        /// trimmed.
        /// </summary>
        public string SocialSiteNames { set { socialSiteNames = value.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries); } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SetMyPageLink();
            // SetMyPageLink always fills in an empty link first, so this throws only when
            // MyPageTitle is null.
            if (MyPageLink == null || MyPageTitle == null)
            {
                throw new Exception("The SocialNetworkIcons control requires you to provide values for the properties: MyPageTitle and SocialSiteNames");
            }
            if (socialSiteNames != null && socialSiteNames.Length > 0)
            {
                // A fresh collection on each load replaces the earlier one.
                socials = new SocialCollection();
                SocialCollection list = SocialCollection.DefaultSocialList;

                foreach (string s in socialSiteNames)
                {
                    Social soc = list[s];
                    soc.Url = soc.Url.Replace("{LINK}", HttpUtility.UrlEncode(MyPageLink))
                                     .Replace("{TITLE}", HttpUtility.UrlEncode(MyPageTitle));
                    socials.Add(soc);
                }
            }
        }

        private void SetMyPageLink()
        {
            if (string.IsNullOrEmpty(MyPageLink))
            {
                // A rewritten URL stored in the request items is turned into a full link from the
                // scheme, host, port and that path. Without one, the request's absolute URL is
                // used.
                string rewritten_url = HttpContext.Current.Items["HTTP_X_REWRITE_URL"] as string;
                if (!string.IsNullOrEmpty(rewritten_url))
                {
                    StringBuilder b = new StringBuilder();
                    b.Append(Page.Request.IsSecureConnection ? "https://" : "http://");
                    b.Append(Page.Request.Url.Host);
                    if (Page.Request.Url.Port != 80)
                        b.AppendFormat(":{0}", Page.Request.Url.Port);

                    b.Append(rewritten_url);
                    MyPageLink = b.ToString();
                }
                else
                {
                    MyPageLink = Page.Request.Url.AbsoluteUri;
                }
            }
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            base.RenderChildren(writer);

            // Nothing beyond the child controls is written when no site names were given.
            if (socialSiteNames == null || socialSiteNames.Length == 0)
                return;

            if (RenderAsTable && !IncludeTextInTable)
            {
                int columnCount = 0;
                writer.Write("<table class='SocialNetworkIcons'>\r\n");
                foreach (Social s in socials)
                {
                    // A row opens before every TableColumns-th icon, closing the previous row
                    // first. With 5 columns and 7 sites, rows open before items 0 and 5, giving 5
                    // cells and then 2.
                    if (columnCount % TableColumns == 0)
                    {
                        if (columnCount != 0) 
                            writer.Write("</tr>");

                        writer.Write("<tr>");
                    }

                    writer.Write("<td class='icon'><a rel='nofollow' href=\"{0}\" title=\"{1}\" target='_blank'><img src=\"{2}\" alt=\"{1}\" /></a></td>\r\n",
                        s.Url, s.DisplayName, UserHelper.SelectedSkinVPath + "Images/social_icons/" + s.ImageFile);

                    columnCount++;
                }

                // The last open row is closed only if at least one icon was written, so an empty
                // collection gives a bare table.
                if (columnCount > 0) 
                    writer.Write("</tr>");

                writer.Write("</table>");
            }
            else if (RenderAsTable && IncludeTextInTable)
            {
                writer.Write("<table class='SocialNetworkIcons'>\r\n");
                foreach (Social s in socials)
                {
                    writer.Write("<tr>");
                    writer.Write("<td class='icon'><a rel='nofollow' href=\"{0}\" title=\"{1}\" target='_blank'><img src=\"{2}\" alt=\"{1}\" /></a></td>\r\n",
                        s.Url, s.DisplayName, UserHelper.SelectedSkinVPath + "Images/social_icons/" + s.ImageFile);
                    writer.Write("<td class='text'><a rel='nofollow' href=\"{0}\" title=\"{1}\" target='_blank'>{1}</a></td>",
                        s.Url, s.DisplayName);
                    writer.Write("</tr>");
                }

                writer.Write("</table>");
            }
            else
            {
                // This list layout is used whenever RenderAsTable is false, whatever
                // IncludeTextInTable says.
                writer.Write("<ul class='SocialNetworkIcons'>\r\n");
                foreach (Social s in socials)
                {
                    writer.Write("<li><a rel='nofollow' href=\"{0}\" title=\"{1}\" target='_blank'><img src=\"{2}\" alt=\"{1}\" /></a></li>\r\n",
                        s.Url, s.DisplayName, UserHelper.SelectedSkinVPath + "Images/social_icons/" + s.ImageFile);
                }

                writer.Write("</ul>");
            }
        }
    }
}
