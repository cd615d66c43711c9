using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;
using BridaNix.Data.Enums;
using BridaNix.Data.SmarterClientDataSetTableAdapters;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Connectivity;
using BridaNix.HelperClasses.Indexing;
using BridaNix.HelperClasses.Languages;
using BridaNix.HelperClasses.Reporting;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Sla;
using BridaNix.HelperClasses.Tracking;
using BridaNix.Plugins;
using System.Linq;
using BridaNix.MRS.HelperClasses;
using System.Text.RegularExpressions;

using EvbeDex.Web.Localization;

namespace BridaNix.MRS.Main.WebParts
{
   
    /// <summary>
    /// Base search results class used to allow searching and rendering of results
    /// </summary>
    public class KBSearchResultsBase : CustomerMainPanelBase
    {
        #region Static
        /// <summary>
        /// Regex to remove restricted word characters and extra spaces
        /// </summary>
        static readonly Regex rxRemoveNonWord = new Regex(@"[^\w\s\d+-]");
        /// <summary>
        /// Regex to remove extra spaces
        /// </summary>
        static readonly Regex rxRemoveSpaces = new Regex(@"(?:^|\s)(?:\s|$)+");
        #endregion // Static

        #region Vars
        /// <summary>
        /// Categories that the search results are in
        /// </summary>
        protected Dictionary<int, KbCategoryEntity> Categories;
        protected int KBSearchLogID;
        protected double maxScore = 0d;     // Max score out of the search results (used for relevance)
        protected int maxWords = 0;         // Max words out of the search results (used for relevance)
        public bool hideCSSClass = false;
        #endregion

        #region Properties

        public enum SearchTypes 
        {
            /// <summary>
            /// Search by article content
            /// </summary>
            Content,
            /// <summary>
            /// Search by article ID
            /// </summary>
            ID
        }
        /// <summary>
        /// Gets or sets the type of search
        /// </summary>
        public SearchTypes SearchType = SearchTypes.Content;

        /// <summary>
        /// Gets/sets the max results returned from the search page.  Default is 100.
        /// </summary>
        [Category( "Functionality" ), Bindable( true ), WebBrowsable(), Personalizable()]
        public int MaxResults { get; set; }    // Default set in constructor

        public enum ViewModes {
            /// <summary>
            /// Detailed view shows the full description
            /// </summary>
            Detailed,
            /// <summary>
            /// View organized by KB folders
            /// </summary>
            ByFolder
        }
        /// <summary>
        /// Gets or sets the view mode
        /// </summary>
        public ViewModes ViewMode = ViewModes.ByFolder;

        /// <summary>
        /// Whether or not to show small titles and departments for space concerns
        /// </summary>
        public bool SmallResults = false;
        /// <summary>
        /// Gets/sets whether the search is an automated search
        /// </summary>
        [Category( "Functionality"), Bindable( true ), WebBrowsable(), Personalizable()]
        public bool IsAutoSearch { get; set; }

        /// <summary>
        /// Gets/sets whether the search is constrained to a category 
        /// </summary>
        [Category( "Functionality" ), Bindable( true ), WebBrowsable(), Personalizable()]
        public int ParentCategoryID { get; set; }

        private string _SearchString = "";
        /// <summary>
        /// Gets or sets the search string
        /// </summary>
        [Category( "Functionality" ), Bindable( true ), WebBrowsable(), Personalizable()]
        public string SearchString
        {
            get { return _SearchString; } 
            set
            {
                _SearchString = value ?? "";
                if ( _SearchString.Length == 0 )
                    return;

                // Characters other than letters, digits, whitespace, '+' and '-' become spaces,
                // then runs of spaces collapse and the ends are trimmed.
                string srch = rxRemoveNonWord.Replace( _SearchString, " " );
                srch = rxRemoveSpaces.Replace( srch, " " ).Trim();

                _SearchString = srch;
            } 
        }

        /// <summary>
        /// The ID of the eventual target for the search link.
        /// If not specified, it will be the same as the current page.
        ///
        /// For example, if I submit this search from the home page,
        /// use NavigateTarget = "ArticleList" because
        /// it is on the home page, so the specified link
        /// could drive many popular searches to return a
        /// category which is the ArticleList.
        ///
        /// Not used when the view is detailed
        /// </summary>
        public string NavigateTarget = "";

        /// <summary>
        /// Whether or not to record the search in the logs
        /// </summary>
        public bool RecordSearch = true;

        private int _SearchCategory = 0;
        /// <summary>
        /// Gets or sets the category to search in
        /// </summary>
        [Category( "Functionality" ), Bindable( true ), WebBrowsable(), Personalizable()]
        public int SearchCategory 
        {
            get { return _SearchCategory; } 
            set { _SearchCategory = value; }
        }


        /// <summary>
        /// Custom search results container that is used to render
        /// all the search result items.  This dictionary can be 
        /// changed to filter results or any other thing you want to do.
        /// </summary>
        public Dictionary<int, List<SearchHelper.SearchResultItem>> SearchResults = new Dictionary<int, List<SearchHelper.SearchResultItem>>();

        #endregion // Properties

        /// <summary>
        /// Standard constructor that initializes the Max Results to 100
        /// </summary>
        public KBSearchResultsBase()
        {
            MaxResults = 100;    // Default
        }
        #region Overrides
        /// <summary>
        /// Sets up environment as appropriate
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            EnableViewState = false;
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Conducts a search based on the search string
        /// </summary>
        public void DoSearch()
        {
            maxWords = 0;
            maxScore = 0.0d;
            int id = 0;
            try
            {
                // A non-numeric string in ID mode falls back to a content search rather than
                // failing.
                if ( SearchType == SearchTypes.ID && !int.TryParse( this.SearchString, out id ) )
                    SearchType = SearchTypes.Content;

                if ( SearchType == SearchTypes.ID )
                {
                    // Create list and get the article
                    List<SearchHelper.SearchResultItem> resultRows = new List<SearchHelper.SearchResultItem>();
                    KbArticleEntity article = KbArticleEntity.Get( id );

                    // If user doesn't have the permissions, set article to null so that the error message will be displayed
                    if ( !UserHelper.PortalUser.HasPermission( RolePageActionPermissionTypes.KbArticleView, article.KbCategoryID ) )
                    {
                        article = null;
                    }

                    // Loop through the brands list
                    if ( article != null )
                    {
                        List<KbArticlesBrandEntity> brands = KbArticlesBrandEntity.GetAllForKbArticle( id );

                        // If it passes the deleted, private, and brand checks, then it's viewable
                        // Otherwise it is removed because there's no record of any viewable brands on it
                        if ( ( article.IsDeleted ) || ( article.IsPrivate && !UserHelper.PortalUser.IsLocalAgent ) || ( brands.Count > 0 && !brands.Any( m => m.BrandID == base.CurrentBrandID ) ) )
                        {
                            // Current user shouldn't be able to see this article
                            article = null;
                        }
                    }

                    if ( article == null )
                        return;

                    if ( article != null )
                    {
                        int currentCategoryId = article.KbCategoryID;
                        IEnumerable<int> rootCategoryIds = KbCategoryEntity.Cache.GetRootCategories().Select( p => p.KbCategoryID );
                        // If part of a subfolder, figure out if the root is allowed.
                        while ( currentCategoryId != 0 )
                        {
                            KbCategoryEntity cat = KbCategoryEntity.Cache.Get( currentCategoryId );
                            if ( ( cat.IsPrivate ) && !UserHelper.PortalUser.IsLocalAgent)
                            {
                                article = null;
                            }
                            currentCategoryId = rootCategoryIds.Contains( currentCategoryId ) ? 0 : cat.KbCategoryID_Parent;
                        }

                    }

                    if ( article != null )
                    {
                        // Add the article to the list
                        SearchHelper.SearchResultItem item = new SearchHelper.SearchResultItem();
                        item.ArticleID = article.KbArticleID;
                        // A single ID hit gets score 1 and one word, and the maxima are set to
                        // match, so its relevance works out as full.
                        item.Score = 1.0;
                        item.TheArticle = article;
                        item.Words = 1;
                        resultRows.Add( item );

                        // Allows configuration of Relevancy Ratings even if there's only one article returned.
                        maxWords = 1;
                        maxScore = 1.0;
                    }
                    else
                    {
                        SearchResults = new Dictionary<int, List<SearchHelper.SearchResultItem>>();
                    }

                    // Repopulate the data storage (don't really need to do this, just an example, also don't need the foreach if using a good data structure)
                    foreach ( SearchHelper.SearchResultItem itm in resultRows )
                    {
                        if ( !SearchResults.ContainsKey( itm.TheArticle.KbCategoryID ) )
                            SearchResults[itm.TheArticle.KbCategoryID] = new List<SearchHelper.SearchResultItem>();
                        SearchResults[itm.TheArticle.KbCategoryID].Add( itm );
                    }
                }
                else
                {

                    int languageId = LanguageHelper.GetLanguageId( Translation.CurrentTranslation.LanguageCode );

                    // Content searches pass the visitor's language and brand, and whether they are
                    // a local agent, so filtering happens in SearchHelper.
                    var resultRows = new List<SearchHelper.SearchResultItem>( SearchHelper.SearchKBArticles( SearchString, MaxResults, ParentCategoryID, UserHelper.PortalUser.IsLocalAgent, true, CurrentBrandID, languageId, true, IsAutoSearch ) );
                    foreach ( SearchHelper.SearchResultItem item in resultRows )
                    {
                        // The highest word count and score across all hits become the scale that
                        // each hit's relevance is measured against.
                        maxWords = Math.Max( maxWords, item.Words );
                        maxScore = Math.Max( maxScore, item.Score );
                    }

                    // Repopulate the data storage (don't really need to do this, just an example, also don't need the foreach if using a good data structure)
                    foreach ( SearchHelper.SearchResultItem itm in resultRows )
                    {
                        // Results are grouped by the article's category; within a group they keep
                        // the order SearchHelper returned.
                        if ( !SearchResults.ContainsKey( itm.TheArticle.KbCategoryID ) )
                            SearchResults[itm.TheArticle.KbCategoryID] = new List<SearchHelper.SearchResultItem>();
                        SearchResults[itm.TheArticle.KbCategoryID].Add( itm );
                    }

                    // Record the search string and other stuff
                    if ( RecordSearch && SearchString != null && SearchString.Trim().Length > 0 && !UserHelper.PortalUser.IsLocalAgent )
                    {
                        // Only log user or customer searches in reporting
                        VisitorInfo info = VisitorInfo.GetInstance( Context );
                        if ( info.TrackingGuid != 0 )
                        {
                            // Log the search and get the search ID
                            KbSearchLogEntity log = new KbSearchLogEntity();
                            log.UserTrackingCookieID = info.TrackingGuid;
                            if ( SearchCategory > 0 )
                                log.KbCategoryID = SearchCategory;
                            log.DateSearchUTC = DateTime.UtcNow;
                            // The text is stored HTML-encoded, so reports show it as entered but
                            // must not encode it again.
                            log.SearchText = System.Web.HttpUtility.HtmlEncode( SearchString );
                            log.ArticleResultCount = resultRows.Count;
                            log.KbArticleID = 0;
                            log.Save();
                            KBSearchLogID = log.KbSearchLogID;
                        }
                    }
                }



                // Order the list by relevancy (Limit to categories with articles)
                IOrderedEnumerable<int> catIDs = SearchResults.Keys.Where( p => SearchResults[p].Count > 0 ).OrderByDescending( p => int.Parse( SearchResults[p][0].GetRelevanceScore( maxWords, maxScore ).ToString() ) );
                Dictionary<int, List<SearchHelper.SearchResultItem>> children = new Dictionary<int, List<SearchHelper.SearchResultItem>>();
                foreach ( int p in catIDs )
                {
                    children.Add( p, SearchResults[p] );
                }
                // A new dictionary is built so enumeration follows the insertion order from the
                // ranking above.
                SearchResults = children;



            }
            catch
            {

            }
                     
        }

        #endregion

        #region Event Methods

        /// <summary>
        /// Wires up events as needed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            Categories = KbCategoryEntity.Cache.GetDictionary();
            // The search runs before base.OnLoad and before the title is set, so the title sees
            // the cleaned SearchString.
            DoSearch(); // Do the actual search here
            base.OnLoad( e );

            if (SearchString.IsNullOrEmpty()) {
                this.Title = GlobalStrings.SearchResults;
            }
            else{
                this.Title = String.Format( GlobalStrings.SearchResultsTitleFormatter, HttpUtility.HtmlEncode( SearchString ) );
            }
        }

        #endregion // Event Methods
    }
}
