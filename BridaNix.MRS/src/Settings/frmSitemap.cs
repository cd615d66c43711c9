/*
 * Builds a sitemap address for a chosen brand, lets the user open it, and submits it to search
 * engine ping endpoints. On first load, Page_Load fills the brand and engine lists and calls
 * RegenerateSitemapUrl, which writes the brand's root URL plus "Sitemap.ashx" into txtURL;
 * changing the brand repeats this. The view button checks that the address answers before opening
 * it in a popup. The submit button sends the text box address to one engine or to every listed
 * engine through SubmitSitemap, and reports which ones failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using EvbeDex.Web.WebControls;
using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;
using EvbeDex.Common;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using MenuItem = EvbeDex.Web.WebControls.MenuItem;

namespace BridaNix.MRS.Settings
{
    public class frmSitemap : CustomPage
    {
        #region Controls

        protected MenuBar menuBarSitemap;

        protected MenuItem btnSubmitSitemap;
        protected MenuItem btnViewSitemap;

        protected UpdatePanel UpdatePanel2;
        protected SettingsContainer SettingsContainer3;
        protected DropDownSetting ddlSearchEngine;
        protected DropDownSetting ddlBrand;
        protected TextSetting txtURL;

        #endregion

        /// <summary>
        /// These values are stored as dropdown item values and cast back in btnSubmitSitemap_Click,
        /// so they must stay in step with the cases in SubmitSitemap. Value 0 is kept for the
        /// all-engines choice and has no member. MoreOver is never listed and has no case, so
        /// SubmitSitemap returns false for it.
        /// </summary>
        public enum SearchEngineTypes
        {
            Google = 1,
            Bing = 2,
            Yahoo = 3,
            Ask = 4,
            MoreOver = 5
        }

        #region Events and Triggers

        /// <summary>
        /// Handlers are attached on every request because ASP.NET does not persist event
        /// subscriptions across postbacks.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            ddlBrand.SelectedIndexChanged += ddlBrand_SelectedIndexChanged;
            btnSubmitSitemap.Click += btnSubmitSitemap_Click;
            btnViewSitemap.Click += btnViewSitemap_Click;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Sitemap;

            if (!IsPostBack)
            {
                ddlBrand.Items.Clear();
                // Brands are listed by name ignoring case, with BrandID as each item's value.
                foreach (BrandEntity b in BridaNix.Data.Caching.BrandCache.GetAll().OrderBy(b => b.BrandName, StringComparer.CurrentCultureIgnoreCase))
                    ddlBrand.Items.Add(b.BrandName, b.BrandID);

                ddlSearchEngine.Items.Clear();
                // Value 0 comes first and means submit to all engines, as handled in
                // btnSubmitSitemap_Click.
                ddlSearchEngine.Items.Add(Strings.Settings.frmSitemap.AvailableSearchEngines, 0);
                ddlSearchEngine.Items.Add("Google (http://www.google.com)", (int)SearchEngineTypes.Google);
                ddlSearchEngine.Items.Add("Bing (http://www.bing.com)", (int)SearchEngineTypes.Bing);
                ddlSearchEngine.Items.Add("Yahoo (http://www.yahoo.com)", (int)SearchEngineTypes.Yahoo);
                ddlSearchEngine.Items.Add("Ask (http://www.ask.com)", (int)SearchEngineTypes.Ask);
                RegenerateSitemapUrl();
            }
        }

        protected void ddlBrand_SelectedIndexChanged(object sender, EventArgs e)
        {
            RegenerateSitemapUrl();
        }

        #endregion

        #region Data Methods
        /// <summary>
        /// With no selected value, ID 0 is looked up. An unknown brand returns early and leaves
        /// txtURL as it was; otherwise the text becomes what GetLongestRootUrl returns for the
        /// configured full web path, followed by the handler name.
        /// </summary>
        public void RegenerateSitemapUrl()
        {
            int brandID = 0;
            if (ddlBrand.SelectedValueInt != null)
                brandID = ddlBrand.SelectedValueInt.Value;

            BrandEntity brand = BridaNix.Data.Caching.BrandCache.Get(brandID);
            if (brand == null)
                return;

            var rootAddress = brand.GetLongestRootUrl(GlobalSettings.Settings.FullWebPath);
            txtURL.Text = rootAddress + "Sitemap.ashx";
        }

        /// <summary>
        /// Opens the sitemap only after it answers a request. An empty box, an address that is not
        /// absolute HTTP or HTTPS, or any failed request all set SitemapDoesNotExist and return
        /// without a popup.
        /// </summary>
        protected void btnViewSitemap_Click(object sender, EventArgs e)
        {
            string url = txtURL.Text.Trim();
            if (url.IsNullOrEmpty())
            {
                ResultFailure = Strings.Settings.frmSitemap.SitemapDoesNotExist;
                return;
            }

            Uri sitemapUri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out sitemapUri) ||
                (sitemapUri.Scheme != Uri.UriSchemeHttp && sitemapUri.Scheme != Uri.UriSchemeHttps))
            {
                ResultFailure = Strings.Settings.frmSitemap.SitemapDoesNotExist;
                return;
            }

            WebRequest wrGETURL;
            wrGETURL = WebRequest.Create(sitemapUri);
            // Timeout is in milliseconds, so the probe waits at most 20 seconds; only the
            // request's success matters and the body is never read.
            wrGETURL.Timeout = 20000;
            try
            {
                using (var resp = wrGETURL.GetResponse())
                {
                    resp.Close();
                }
            }
            catch
            {
                ResultFailure = Strings.Settings.frmSitemap.SitemapDoesNotExist;
                return;
            }

            // JavaScriptStringEncode escapes the URL for the single-quoted script literal; the
            // same script also shows the divSitemapButtons element.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "ViewSitemap", "GenericPopup('" + HttpUtility.JavaScriptStringEncode(url) + "', 'ViewSiteMap', 'width=850,height=500,resizable=yes,scrollbars=yes'); $('#divSitemapButtons').css('display', '');", true);
        }

        /// <summary>
        /// Returns true only when the ping request completes with a non-empty response body. An
        /// empty URL, an engine with no case, a 20-second timeout or any exception all give false.
        /// The trimmed URL is URL-encoded into the engine's sitemap query parameter.
        /// </summary>
        public bool SubmitSitemap(SearchEngineTypes seType, string url)
        {
            if (url.Length == 0)
                return false;

            string urlEncoded = HttpUtility.UrlEncode(url.Trim());
            string command = string.Empty;
            switch (seType)
            {
                case SearchEngineTypes.Google:
                    command = "http://www.google.com/webmasters/tools/ping?sitemap=" + urlEncoded;
                    break;
                case SearchEngineTypes.Bing:
                    command = "http://www.bing.com/webmaster/ping.aspx?siteMap=" + urlEncoded;
                    break;
                case SearchEngineTypes.Yahoo:
                    command = "http://search.yahooapis.com/SiteExplorerService/V1/ping?sitemap=" + urlEncoded;
                    break;
                case SearchEngineTypes.Ask:
                    command = "http://submissions.ask.com/ping?sitemap=" + urlEncoded;
                    break;
            }
            if (command.IsNullOrEmpty())
                return false;

            WebRequest wrGETURL;
            wrGETURL = WebRequest.Create(command);
            wrGETURL.Timeout = 20000;
            bool success;
            try
            {
                // If the response is not an HttpWebResponse, the cast yields null, the next call
                // throws, and the catch gives false.
                using (HttpWebResponse webResponse = wrGETURL.GetResponse() as HttpWebResponse)
                {
                    using (Stream stream = webResponse.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            string response = reader.ReadToEnd();
                            success = response.Length > 0;
                        }
                    }
                }
            }
            catch
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Posts the text box address to the selected engine, or to all four listed engines when
        /// value 0 is selected, then reports the outcome.
        /// </summary>
        protected void btnSubmitSitemap_Click(object sender, EventArgs e)
        {
            bool success = false;

            string url = txtURL.Text.Trim();

            List<string> failedEngines = new List<string>();

            if (ddlSearchEngine.SelectedValueInt == 0 && ddlSearchEngine.SelectedValueInt != null)
            {
                // Each engine is tried even after an earlier one fails. If Bing and Ask fail,
                // failedEngines holds both and the message lists "Bing, Ask".
                if (!SubmitSitemap(SearchEngineTypes.Google, url))
                    failedEngines.Add("Google");
                if (!SubmitSitemap(SearchEngineTypes.Bing, url))
                    failedEngines.Add("Bing");
                if (!SubmitSitemap(SearchEngineTypes.Yahoo, url))
                    failedEngines.Add("Yahoo");
                if (!SubmitSitemap(SearchEngineTypes.Ask, url))
                    failedEngines.Add("Ask");

                if (failedEngines.Count == 0)
                    success = true;
            }
            else
                success = SubmitSitemap((SearchEngineTypes)ddlSearchEngine.SelectedValueInt.Value, url);

            if (success)
            {
                // The success message follows the selected value, with 0 giving the generic one.
                switch (ddlSearchEngine.SelectedValueInt)
                {
                    case 0:
                        ResultSuccess = Strings.Settings.frmSitemap.SitemapSuccess;
                        break;
                    case (int)SearchEngineTypes.Google:
                        ResultSuccess = Strings.Settings.frmSitemap.SitemapSuccessGoogle;
                        break;
                    case (int)SearchEngineTypes.Bing:
                        ResultSuccess = Strings.Settings.frmSitemap.SitemapSuccessBing;
                        break;
                    case (int)SearchEngineTypes.Yahoo:
                        ResultSuccess = Strings.Settings.frmSitemap.SitemapSuccessYahoo;
                        break;
                    case (int)SearchEngineTypes.Ask:
                        ResultSuccess = Strings.Settings.frmSitemap.SitemapSuccessAsk;
                        break;
                }
            }
            else
            {
                // failedEngines is only filled in the all-engines branch, so a single failed
                // engine gets SpecificSitemapFailure instead.
                if (failedEngines.Count > 0)
                {
                    string finaltext = string.Join(", ", failedEngines.ToArray());
                    ResultFailure = string.Format(Strings.Settings.frmSitemap.SitemapFailure, finaltext);
                }
                else
                    ResultFailure = Strings.Settings.frmSitemap.SpecificSitemapFailure;
            }
                

			// Runs on every outcome so the sitemap buttons are shown again after the postback.
			ScriptManager.RegisterClientScriptBlock(this, GetType(), "ViewSitemap", "$('#divSitemapButtons').css('display', '');", true);
        }
        #endregion
    }
}
