/*
 * Serves as the master page for the customer portal. OnInit sends every request to the login page
 * while a database upgrade is pending. OnLoad picks the brand logo, registers tracking and CSS,
 * and builds the top tab strip as raw HTML: a fixed portal tab, then the brand's role-filtered
 * custom actions from TopTabs, then a language dropdown. Content pages may call SetRSSLink to show
 * or remove an RSS icon and its matching head link. That call needs a server-side head, and it
 * reuses one HtmlLink instance for each master page instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.Common;
using BridaNix.Data;
using EvbeDex.Web.Localization;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Translation;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.Interface;
using BridaNix.MRS.Main.WebParts;
using BridaNix.HelperClasses.Tracking;

namespace EvbeDex.MasterPages.V5
{
	/// <summary>
	/// Summary description for CustomerEntry.Master.
	/// </summary>
	public class CustomerEntry : BridaNix.HelperClasses.CustomMasterPage
	{
		protected HtmlHead head1;
		protected FavIconControl FavIconControl1;
		protected ContentPlaceHolder Scripts;
		protected ActionlessForm form1;
		protected BridaNix.MRS.UserControls.CommonScripts Scripts1;
		protected HyperLink LogoHyperlink;
		protected System.Web.UI.WebControls.Image LogoImage2;
		protected Literal CustomerServiceLabel;
		protected ContentPlaceHolder MPH;
		protected Literal DynamicLinks;
		protected Literal DynamicLinksLeft;
		protected Literal PortalTabs;
		protected Literal RssSeparator;
		protected Label RssLabel;
		protected System.Web.UI.Timer tmrCustomerHeartbeat;
		protected ScriptManager ScriptManager1;

		/// <summary>
		/// One link instance lives as long as the master page, so repeated SetRSSLink calls add,
		/// update or remove the same control in the head.
		/// </summary>
		private readonly HtmlLink rsslink = new HtmlLink();
        /// <summary>
        /// Stays null until TopTabs is first read, then holds the filtered list for this master
        /// page instance.
        /// </summary>
        private List<WebCustomActionEntity> _TopTabs = null;

        /// <summary>
        /// Gets the top tabs.
        /// </summary>
        /// <value>The top tabs.</value>
        public List<WebCustomActionEntity> TopTabs
        {
            get
            {
                // The list is built on first read only; later reads return the same list without
                // querying the cache again.
                if (_TopTabs == null) 
                {
                    try
                    {
                        // The list is assigned before the lookups, so an exception swallowed below
                        // leaves an empty or partly filled list instead of null, and it is not
                        // rebuilt.
                        _TopTabs = new List<WebCustomActionEntity>();
                        BrandEntity brandEntity = BrandCache.GetCurrentBrandFromContext(System.Web.HttpContext.Current);              
                        
                        List<WebCustomActionEntity> links = WebCustomActionCache.GetAllInBrand(brandEntity);
                        foreach (WebCustomActionEntity link in links)
                        {
                            // Only enabled actions that are marked to show as a tab are
                            // candidates.
                            if (link.IsEnabled == true && link.DisplayAsTab == true)
                            {
                                // Links limited to registered users, agents or system
                                // administrators are skipped when the current portal user lacks
                                // that role; a link with any other RoleID is shown to every
                                // visitor.
                                if (link.RoleID == RoleEntity.Role_RegisteredUser && UserHelper.PortalUser.IsRegisteredUser == false)
                                    continue;
                                else if (link.RoleID == RoleEntity.Role_Agent && UserHelper.PortalUser.IsLocalAgent == false)
                                    continue;
                                else if (link.RoleID == RoleEntity.Role_SystemAdministrator && UserHelper.PortalUser.IsSysAdmin == false)
                                    continue;

                                _TopTabs.Add(link);
                            }                            
                        }                    
                    }
                    catch
                    {
                    }
                }
                return _TopTabs;
            }
        }

        /// <summary>
        /// Set by the portal's sign-in page, which a page that needs a signed-in visitor sends
        /// them to.
        /// </summary>
        public bool IsRedirectionForm { get; set; }

        public bool HasMultipleTabs
        {
            get
            {
                // Returns true in every case, so TabsClass always yields " portalTopTabs".
                return true;
            }
        }

        public string TabsClass
        {
            get
            {
                // Both values begin with a space so they can be appended straight after an
                // existing class name.
                if (HasMultipleTabs == false)
                    return " portalNoTabs";
                else
                    return " portalTopTabs";
            }
        }

        public bool IsAgentOrAdminLoggedIn
        {
            get
            {
                // True only when user data is loaded and the portal user is a local agent.
                return UserHelper.PortalUser.UserData != null && UserHelper.PortalUser.IsLocalAgent;
            }
        }

        /// <summary>
        /// Sets the RSS link for the portal
        /// </summary>
        /// <param name="link">The complete link to the RSS page (empty string to disable)</param>
        /// <param name="title">The title to be displayed by the RSS link</param>
        public void SetRSSLink(string link, string title)
        {
            // Trim is called without a null check, so callers pass an empty string, not null, to
            // disable the link.
            link = link.Trim();
            if (String.IsNullOrEmpty(title))
                title = GlobalStrings.RSS;
            title = title.Trim();

            if (!String.IsNullOrEmpty(link))
            {
                // Builds a feed icon wrapped in an anchor; the title is also used as the image alt
                // text.
                RssLabel.Text = "<a href=\"" + link + "\">" +
                    "<img src='" + UserHelper.SelectedSkinVPath + "Images/Customer/RssFeedLogo.gif' align='absmiddle' alt='" + title + "' />" +
                    "</a>";
                // With view state off, the label is not restored on postback and must be set again
                // on each request by calling this method.
                RssLabel.EnableViewState = false;
                RssSeparator.Visible = true;
                RssSeparator.EnableViewState = false;

                if (Page.Header == null)
                    throw new Exception("<head> tag in masterpage must include runat=server");

                // Stops the same control from being added twice when this method runs more than
                // once in a request.
                if (!Page.Header.Controls.Contains(rsslink))
                    Page.Header.Controls.Add(rsslink);
                rsslink.Attributes["rel"] = "alternate";
                rsslink.Attributes["type"] = "application/rss+xml";
                rsslink.Attributes["title"] = title;
                rsslink.Attributes["href"] = link;
            }
            else
            {
                // Disabling clears the icon, hides the separator and removes the head link if an
                // earlier call added it.
                RssLabel.Text = "";
                RssSeparator.Visible = false;
                if (Page.Header != null && Page.Header.Controls.Contains(rsslink))
                    Page.Header.Controls.Remove(rsslink);
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // The redirect ends the response, so base.OnInit never runs for these requests.
            if (DatabaseUpgrade.NeedsUpgrade == true)
            {
                Response.Redirect("~/login.aspx", true);
            }

            base.OnInit(e);
        }

        public string KBSearchPage
		{
			// Built from the application root; for example, a VirtualAppPath of "/support/" gives
			// "/support/Main/frmKBSearch.aspx".
			get {return WebPath.VirtualAppPath + "Main/frmKBSearch.aspx";}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

            Web.HttpHandlers.CommonCssHandler.RegisterCommonCssFile(this, "Portal/Cust;SV5_HyperGrid");
			// The avatar handler receives 0 when there is no brand, no logo file ID, no file
			// record or no file on disk.
			int selectedLogoID = 0;
            BrandEntity brand = BrandCache.GetCurrentBrandFromContext(Context);

            if (brand != null && brand.PublicSiteLogoFileID != null)
            {
				FileEntity fe = FileEntity.Get(brand.PublicSiteLogoFileID.Value);
                // The logo is used only when the file record exists and its file is present under
                // the site data directory.
                if (fe != null && File.Exists(Path.Combine(GlobalSettings.DynamicSiteInfo.RootSiteDataDirectory, fe.FileNameOnDisk)))
					selectedLogoID = brand.PublicSiteLogoFileID.Value;
			}
			LogoImage2.ImageUrl = WebPath.VirtualAppPath + "AvatarHandler.ashx?logoid=" + selectedLogoID;

            if (brand != null)
            {
                LogoHyperlink.NavigateUrl = brand.PublicSiteLogoNavigateUrl;
                LogoHyperlink.Visible = brand.PublicSiteLogoEnabled;
            }

			string portalTabText = GlobalStrings.Portal;
			if (brand != null)
			{
				portalTabText = TranslationHelper.GetTranslation(brand.PublicPortalTabText);
				// A translated value with a single leading "@", such as "@PortalTab", is treated
				// as a global resource key; one starting with "@@" is kept as it is.
				if (portalTabText.StartsWith("@") && portalTabText.StartsWith("@@") == false)
					portalTabText = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(portalTabText);
			}
			// An empty result from translation or resource lookup falls back to the default portal
			// text.
			if (portalTabText.IsNullOrEmpty())
				portalTabText = GlobalStrings.Portal;
            
			if (Page.IsPostBack == false)
			{
				// The tracking script is registered only on the first request, not on postbacks,
				// and only when the brand shows portal traffic or an agent is signed in.
				if ((brand != null && brand.DisplayPortalTrafficForWhosOn) || IsAgentOrAdminLoggedIn)
					Page.ClientScript.RegisterStartupScript(GetType(), "EnablePortalTrackingScript",
						TrackScriptFactory.GenerateScript("", false, Request.IsSecureConnection), false);
			}

            //PortalLinks
            DynamicLinks.Text = InterfaceItems.GetPipedContentLinks();

            //Management link
            DynamicLinksLeft.Text = InterfaceItems.GetManagementLink();

            //Tabs and language selection
            StringBuilder builder = new StringBuilder();
            // The markup is one cTopTabs div holding the active portal tab, one anchor per TopTabs
            // entry, and then the language bar.
            builder.Append("<div class='cTopTabs'>");
            builder.AppendFormat("<a class='cActiveTab' href='{0}Main/Default.aspx'>", WebPath.VirtualAppPath);
            builder.AppendFormat("<span class='sbOut'><span class='sbIn'><span class='sbText'>{0}</span></span></span></a>", portalTabText); 

            foreach (WebCustomActionEntity entity in TopTabs)
            {
                string target = "";
                // A target attribute is written only for a non-empty target other than "_self"; in
                // the format string below, {1} is the URL and {0} is the target text.
                if(entity.LinkTarget.HasValue() && entity.LinkTarget != "_self")
                    target = " target=\"" + entity.LinkTarget + "\" ";
                builder.AppendFormat("<a href='{1}'{0}>", target , entity.LinkUrl);
                builder.AppendFormat("<span class='sbOut'><span class='sbIn'><span class='sbText'>{0}</span></span></span></a>", TranslationHelper.GetTranslation(entity.Title));
            }

            builder.Append("<div class='LanguageBar'>");
            builder.Append(CreateLanguageDropdown());
            builder.Append("</div>");

            builder.Append("</div>");
            PortalTabs.Text = builder.ToString();
            // PassThrough writes the built markup to the response without encoding.
            PortalTabs.Mode = LiteralMode.PassThrough;
        }

        /// <summary>
        /// Builds the label and select markup; changing the selection calls the client-side
        /// LanguageChanged function.
        /// </summary>
        private string CreateLanguageDropdown()
        {
            StringBuilder langbuilder = new StringBuilder();
            langbuilder.AppendFormat("<span class='Label'>{0}</span>", GlobalStrings.Language);
            langbuilder.Append("<select id='PortalLanguageList' name='PortalLanguageList' class='LanguageList' onChange='LanguageChanged()'>");

            List<Translation> storedLanguages = Translation.GetAll();
            // Database languages are merged into the stored translations; a database entry is
            // appended only when no stored entry has the same EnglishName.
            List<Translation> dbTranslations = LanguageEntity.GetAll(true).ToTranslationList();

            bool contains = false;
            foreach (Translation trans in dbTranslations)
            {
                foreach (Translation t in storedLanguages)
                {
                    if (trans.EnglishName == t.EnglishName)
                        contains = true;
                }

                if (contains == false)
                    storedLanguages.Add(trans);

                // The flag is reset so each database language is checked on its own.
                contains = false;
            }

            // The merged list is ordered by Translation's own comparison before the options are
            // written.
            storedLanguages.Sort();

            foreach (Translation languages in storedLanguages)
                langbuilder.AppendFormat("<option {1} value='{0}'>{2}</option>", languages.LanguageCode, 
                    Translation.CurrentTranslation.LanguageCode == languages.LanguageCode ? "selected='selected'" : "", languages.FullDisplayName);
            langbuilder.Append("</select>");
            return langbuilder.ToString();
        }
	}
}
