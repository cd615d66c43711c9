/*
 * Runs a knowledge base search for the current portal user and renders one page of results with a
 * pager. The SearchString setter cleans the query. DoSearch runs from OnLoad and again when the
 * pager changes page. It either looks up a single article by number, checking permission,
 * deletion, privacy and brand itself, or runs a content search. It then fills SearchResults with
 * the current page and records the highest score and word count over all results. RenderChildren
 * turns each item into a KBResultRow scored against those maxima and carrying the search log ID
 * set by DoSearch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Localization;
using BridaNix.Data;
using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.Languages;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Searching;

namespace BridaNix.MRS.Main.WebParts
{
    public class KBSearchResults : CustomerSidePanelBase
    {
        public enum SearchTypes
        {
            Content,
            ID
        }
        
        /// <summary>
        /// Characters other than letters, digits, underscore, whitespace, plus and minus become
        /// spaces.
        /// </summary>
        private static readonly Regex rxRemoveNonWord = new Regex(@"[^\w\s\d+-]");
        /// <summary>
        /// Matches whitespace runs of two or more, and any whitespace at the start or end; each
        /// match is replaced by one space before trimming.
        /// </summary>
        private static readonly Regex rxRemoveSpaces = new Regex(@"(?:^|\s)(?:\s|$)+");
        
        /// <summary>
        /// Page size passed to SetupPageLimits; the slice itself is cut using
        /// HyperPager1.ItemsPerPage.
        /// </summary>
        private const int ItemsPerPage = 10;
        
        public string NavigateTarget = "";

        protected Dictionary<int, KbCategoryEntity> Categories;

        [Personalizable, Bindable(true), Category("Functionality"), WebBrowsable]
        public int MaxResults { get; set; }

        [Personalizable, Bindable(true),Category("Functionality"), WebBrowsable]
        public int ParentCategoryID { get; set; }

        public SearchTypes SearchType = SearchTypes.Content;

        protected int KBSearchLogID = 0;
        
        /// <summary>
        /// When false, DoSearch writes no search log entry.
        /// </summary>
        public bool RecordSearch = true;

        /// <summary>
        /// Highest score and word count across the full result set, not just the current page;
        /// RenderChildren scales each row's relevance against them.
        /// </summary>
        private double maxScore = 0.0;
        private int maxWords = 0;
        private int totalResults = 0;
        private string _SearchString = "";

        [WebBrowsable, Personalizable, Category("Functionality"), Bindable(true)]
        public string SearchString
        {
            get{return _SearchString;}
            set
            {
                // Null becomes empty, and an empty value skips cleaning. Example: "how to  print?"
                // becomes "how to  print " after the first regex, then "how to print ", and "how
                // to print" after Trim.
                _SearchString=value??"";
                if(_SearchString.Length==0)return;
                string s = rxRemoveNonWord.Replace(_SearchString, " ");
                s = rxRemoveSpaces.Replace(s, " ").Trim();
                _SearchString = s;
            }
        }
        
        protected List<SearchHelper.SearchResultItem> SearchResults;
        protected HyperPager HyperPager1 = new HyperPager();
        
        public bool SmallResults = false;

        public KBSearchResults()
        {
            MaxResults = 100;
        }

        public string PagerNavigateQueryFormatString
        {
            get { return HyperPager1.NavigateQueryFormatString; }
            set
            {
                HyperPager1.NavigateQueryFormatString = value;
                // Setting either format string switches the pager to manual navigation.
                HyperPager1.NavigateMode = HyperPager.NavigateModes.Manual;
            }
        }

        public string PagerNavigateQueryFormatStringFirstPage
        {
            get { return HyperPager1.NavigateQueryFormatStringFirstPage; }
            set
            {
                HyperPager1.NavigateQueryFormatStringFirstPage = value;
                HyperPager1.NavigateMode = HyperPager.NavigateModes.Manual;
            }
        }

        public int PageNumber
        {
            get { return HyperPager1.CurrentPageIndex; }
            set { HyperPager1.CurrentPageIndex = value; }
        }

               /// <summary>
               /// The pager is added and hooked up before the base call. Its page size is
               /// MaxResults as it stands at init, which defaults to 100 from the constructor. View
               /// state is off, so results are not kept between requests and OnLoad reruns
               /// DoSearch.
               /// </summary>
               protected override void OnInit(EventArgs e)
        {
            Controls.Add(HyperPager1);
            HyperPager1.PageChanged += new HyperPager.PageChangedEventHandler(HyperPager1_PageChanged);
            base.OnInit(e);
            BodyClass = "cBody3NoIndent";
            HyperPager1.ItemsPerPage = MaxResults;
            HyperPager1.CssClass = "CustPager";
            HyperPager1.Page = Page;
            EnableViewState = false;
        }

        private void HyperPager1_PageChanged(object sender, HyperPager.PageChangedEventArgs args)
        {
            DoSearch();
        }

        public void DoSearch()
        {
            // Resets the maxima so a second call from the pager event does not keep values from
            // the first.
            maxWords = 0;
            maxScore = 0.0;
            var searchID = 0;
            try
            {
                // A non-numeric query requested as an ID falls back to a content search. This
                // changes SearchType for the rest of the request, including the title chosen in
                // OnLoad.
                if (SearchType == SearchTypes.ID && !int.TryParse(SearchString, out searchID))
                {
                    SearchType = SearchTypes.Content;
                }
                if (SearchType == SearchTypes.ID)
                {
                    var results = new List<SearchHelper.SearchResultItem>();
                    var resultArticle = KbArticleEntity.Get(searchID);

                    if(!UserHelper.PortalUser.HasPermission(Data.Enums.RolePageActionPermissionTypes.KbArticle_View, resultArticle.KbCategoryID))
                        resultArticle = null;

                    if (resultArticle != null)
                    {
                        var articleBrandsList = KbArticleBrandEntity.GetAllForKbArticle(searchID);

                        // Drops a deleted article, a private article for a non-agent, or an
                        // article assigned to brands that exclude the current brand. An article
                        // with no brand rows passes under every brand.
                        if (resultArticle.IsDeleted || //exclude deleted
                            (resultArticle.IsPrivate && !UserHelper.PortalUser.IsLocalAgent) || //exclude private article from customers
                            (articleBrandsList.Count > 0 &&
                             articleBrandsList.Any(m => m.BrandID == CurrentBrandID) == false)) //exclude articles from other brands
                            resultArticle = null;

                    }
                    if (resultArticle == null)
                        return;

                    var selectedArticleCatID = resultArticle.KbCategoryID;
                    var articleRootCatID = KBCategoryCache.GetRoot().KbCategoryID;
                    // Walks from the article's category up the parent chain until reaching 0 or
                    // the root. The article is dropped if any category on the way is private and
                    // the user is not a local agent.
                    while (selectedArticleCatID != 0 && selectedArticleCatID != articleRootCatID)
                    {
                        var cat = KbCategoryCache.Get(selectedArticleCatID);
                        if (cat.IsPrivate && !UserHelper.PortalUser.IsLocalAgent)
                            resultArticle = null;

                        selectedArticleCatID = cat.KbCategoryID_Parent;
                    }


                    if (resultArticle != null)
                    {
                        // A found article becomes a single result with score and words of 1, so
                        // its relevance is computed against maxima of 1.
                        var singletonItem = new SearchHelper.SearchResultItem();
                        singletonItem.ArticleID = resultArticle.KbArticleID;
                        singletonItem.Score = 1;
                        singletonItem.TheArticle = resultArticle;
                        singletonItem.Words = 1;
                        results.Add(singletonItem);
                        maxWords = 1;
                        maxScore = 1;
                        totalResults = results.Count;
                        HyperPager1.SetupPageLimits(ItemsPerPage, results.Count);
                        // Same page slicing as the content branch below.
                        if (results.Count > PageNumber * HyperPager1.ItemsPerPage)
                        {
                            var thePageSize = Math.Min(HyperPager1.ItemsPerPage, results.Count - (PageNumber * HyperPager1.ItemsPerPage));
                            SearchResults = new List<SearchHelper.SearchResultItem>(results.GetRange(PageNumber * HyperPager1.ItemsPerPage, thePageSize));
                        }
                        else
                        {
                            SearchResults = new List<SearchHelper.SearchResultItem>();
                        }
                    }
                    else
                    {
                        SearchResults = new List<SearchHelper.SearchResultItem>();
                    }
                }
                else
                {
                    // The content search is limited to MaxResults, ParentCategoryID, the current
                    // brand and the language of the current translation. It also receives the
                    // local-agent flag.
                    var languageId = LanguageHelper.GetLanguageId(Translation.CurrentTranslation.LanguageCode);
                    var results = new List<SearchHelper.SearchResultItem>(
                        SearchHelper.SearchKBArticles(SearchString, MaxResults, ParentCategoryID, UserHelper.PortalUser.IsLocalAgent, true, CurrentBrandID, languageId, true));
                    // Maxima are taken over every result before the page is sliced.
                    foreach (var r in results)
                    {
                        maxWords = Math.Max(maxWords, r.Words);
                        maxScore = Math.Max(maxScore, r.Score);
                    }
                    totalResults = results.Count;
                    HyperPager1.SetupPageLimits(ItemsPerPage, results.Count);
                    // Example: with 25 results, ItemsPerPage 10 and PageNumber 2, the range starts
                    // at 20 and takes Math.Min(10, 5) = 5 items. A page past the end yields an
                    // empty list.
                    if (results.Count > PageNumber * HyperPager1.ItemsPerPage)
                    {
                        var thePageSize = Math.Min(HyperPager1.ItemsPerPage, results.Count - (PageNumber*HyperPager1.ItemsPerPage));
                        SearchResults = new List<SearchHelper.SearchResultItem>(results.GetRange(PageNumber * HyperPager1.ItemsPerPage, thePageSize));
                    }
                    else
                    {
                        SearchResults = new List<SearchHelper.SearchResultItem>();
                    }

                    // Only first-page searches by non-agents with a non-empty query are logged, so
                    // paging through results adds no log rows.
                    if (
                        PageNumber == 0 && RecordSearch && SearchString != null && SearchString.Trim().Length > 0 && !
                        UserHelper.PortalUser.IsLocalAgent)

                    {
                        // Log search
                        var visitorInfo = BridaNix.HelperClasses.Security.VisitorInfo.GetInstance(Context);
                        // Visitors without a tracking ID are not logged.
                        if (visitorInfo.TrackingGuid != 0)
                        {
                            var searchEntity = new KbSearchLogEntity
                            {
                                UserTrackingCookieID = visitorInfo.TrackingGuid,
                                DateSearchUTC = System.DateTime.UtcNow,
                                SearchText = HttpUtility.HtmlEncode(SearchString),
                                ArticleResultCount = results.Count
                            };
                            searchEntity.Save();
                            // The new log ID is handed to every result row in RenderChildren.
                            KBSearchLogID = searchEntity.KbSearchLogID;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        protected override void OnLoad(EventArgs e)
        {
            Categories = KbCategoryCache.GetDictionary();

            DoSearch();
            
            base.OnLoad(e);
            HyperPager1.PagerImageFolder = UserHelper.SelectedSkinVPath + "Images/Customer/Pager/";
            // Uses the ID wording only if DoSearch kept the ID search type. The query is
            // HTML-encoded before it goes into the title.
            if (SearchType == SearchTypes.ID)
                Title = string.Format(BridaNix.Data.Strings.Main.WebParts.KBSearchResults.TitleID, HttpUtility.HtmlEncode(SearchString));
            else
                Title = string.Format(BridaNix.Data.Strings.Main.WebParts.KBSearchResults.Title, HttpUtility.HtmlEncode(SearchString));
            // Hidden when the cleaned query is empty or the user has no knowledge base
            // permissions; DoSearch has already run by this point.
            Visible = !string.IsNullOrEmpty(SearchString) && UserHelper.PortalUser.HasAnyKbPermissions();
        }

        /// <summary>
        /// Write HTML for web part
        /// </summary>
        /// <param name="writer">Html Writer</param>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            // SearchResults stays null when the ID lookup returns early. That case and an empty
            // page both show the no-items message.
            if (SearchResults == null || SearchResults.Count == 0)
            {
                writer.Write("<table class='KBArticleResult'><tr><td class='Content'>{0}</td></tr></table>", GlobalStrings.NoItemsInThisView);
                return;
            }

            writer.Write("<table class='KBArticleResult'>");
            foreach (var ii in SearchResults)
            {
                // Each row gets the shared maxima, target and log ID, is added to Controls and
                // rendered at once; relevance is truncated to an int.
                var row = new UserControls.KBResultRow(ii.TheArticle);
                row.SmallResults = SmallResults;
                row.NavigateTarget = NavigateTarget;
                row.Relevancy = (int)(ii.GetRelevanceScore(maxWords, maxScore));
                row.KbSearchLogID = KBSearchLogID;
                Controls.Add(row);
                row.RenderControl(writer);
            }

            writer.Write("</table>");

            // PAGER
            if (totalResults > HyperPager1.ItemsPerPage)
            {
                writer.Write("</div><div class='cPagerWrapper'>");
                HyperPager1.RenderControl(writer);
            }
        }

        public string BodySnippet(KbArticleEntity TheArticle)
        {
            // The plain-text short summary is used when present; only an empty summary falls
            // through to the body.
            var snippet = HtmlConverter.HtmlToPlainText(TheArticle.ShortSummary);
            if (string.IsNullOrEmpty(snippet))
            {
                // Line breaks and tabs become spaces, and a leading copy of the subject is cut
                // when more text follows it. Anything over 500 characters is cut to 500 plus
                // "...", 503 in all.
                snippet = HtmlConverter.HtmlToPlainText(TheArticle.Body).Trim().Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ');
                if (snippet.StartsWith(TheArticle.Subject) && snippet.Length > TheArticle.Subject.Length)
                    snippet = snippet.Substring(TheArticle.Subject.Length);

                if (snippet.Length > 500)
                    snippet = snippet.Substring(0, 500) + "...";
            }
            return snippet;
        }
    }
}
