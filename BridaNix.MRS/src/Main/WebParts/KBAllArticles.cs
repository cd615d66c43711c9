/*
 * Lists the knowledge base articles in one parent category as a sortable, pageable grid with
 * optional view counts. OnLoad asks KBSearchQueries.TopArticles for articles viewed in the last
 * DaysToInclude days, then appends the brand's other articles in the current UI language with zero
 * views, skipping duplicates and articles the user may not see. GenerateGrid rebuilds the columns,
 * sorts the combined list by the grid's sort string and binds it, both on load and when the sort
 * changes. The part hides itself when nothing qualifies or the user has no KB permissions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Localization;
using BridaNix.HelperClasses.Languages;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
 using BridaNix.Data.SpecialQueries;

 namespace BridaNix.MRS.Main.WebParts
{
	public class KBAllArticles : HyperGridCustomerPart
	{
		
		public KBAllArticles()
		{
			// Defaults that personalization can override: a 30-day view window and the views
			// column shown.
			DaysToInclude = 30;
			ShowViews = true;
		}
		
        public int CurrentBrandID
        {
            // Unboxes the session's CurrentBrand value, so the session must hold an int under that
            // key.
            get { return (int)HttpContext.Current.Session["CurrentBrand"]; }
        }
		
		#region "Fields"
		
		#endregion
		#region "Variables"
		protected Dictionary<int, KbCategoryEntity> Categories; // key is CategoryID, value is KbCategoryEntity
		protected List<KBSearchQueries.KBViewResultsSummaryData> SearchResults;
		#endregion
		
		#region "Properties"
		
		public string PagerNavigateQueryFormatString
		{
            get { return HyperPager1.NavigateQueryFormatString; }
		    // Setting either format string also switches the pager to query-string navigation.
		    set
		    {
                HyperPager1.NavigateQueryFormatString = value;
                HyperPager1.NavigateMode = HyperPager.NavigateModes.QueryString;
            }
		}

        public string PagerNavigateQueryFormatStringFirstPage
		{
            get { return HyperPager1.NavigateQueryFormatStringFirstPage; }
		    set
		    {
                HyperPager1.NavigateQueryFormatStringFirstPage = value;
                HyperPager1.NavigateMode = HyperPager.NavigateModes.QueryString;
			}
		}

        public int PageNumber
		{
			// Reads and writes the pager's current page index directly.
			get { return HyperPager1.CurrentPageIndex; }
			set { HyperPager1.CurrentPageIndex = value; }
		}
		
		
		[Personalizable, WebBrowsable, Category("Functionality"), Bindable(true)]
		public int ParentCategoryID { get; set; }
		
		
		
		
		[Personalizable, WebBrowsable, Category("Functionality"), Bindable(true)]
		public int DaysToInclude { get; set; }
		
		
		
		
		[Personalizable, WebBrowsable, Category("Functionality"), Bindable(true)]
		public bool ShowViews { get; set; }
		
		
		#endregion
		
		#region "Events"
		
		
		protected override void OnInit(EventArgs e)
		{
			HyperGrid1.SortChanged += HyperGrid1_SortChanged;
			base.OnInit(e);
		}

        protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
            
			HyperPager1.PagerImageFolder = UserHelper.SelectedSkinVPath + "Images/Customer/Pager/";
			
			Categories = KbCategoryCache.GetDictionary();
			
			DateTime startDate = DateTime.MinValue;
			// Zero or a negative value keeps DateTime.MinValue, so views of any age are counted.
			if (DaysToInclude > 0)
			{
                startDate = DateTime.UtcNow.AddDays(-1 * DaysToInclude);
			}
			
			//Get the list of categories that are in the starting category
			List<int> validCategoryIDs = new List<int>();
			
            // The list holds at most the parent category itself, and only when the user may view
            // articles there.
            if (UserHelper.PortalUser.HasPermission(RolePageActionPermissionTypes.KbArticle_View, ParentCategoryID))
            {
                validCategoryIDs.Add(ParentCategoryID);
			}
			
			int languageID = LanguageHelper.GetLanguageId(Translation.CurrentTranslation.UICultureName);
		    // int.MaxValue is passed as the limit, so the view-ranked query is not cut short.
		    SearchResults = KBSearchQueries.TopArticles(startDate, DateTime.UtcNow, int.MaxValue, UserHelper.PortalUser.IsLocalAgent, validCategoryIDs, CurrentBrandID, languageID);
			
			
			// Tracks IDs already listed so an article returned by the view query is not added
			// again from the brand list.
			List<int> articlesAdded = new List<int>();
			foreach (KBSearchQueries.KBViewResultsSummaryData result in SearchResults)
			{
				articlesAdded.Add(result.ArticleID);
			}
			
		    bool loadPrivateArticles = UserHelper.PortalUser.IsLocalAgent;
		    List<KbArticleEntity> brandArticles = new List<KbArticleEntity>(KbArticleEntity.GetAllByBrand(ParentCategoryID, loadPrivateArticles, CurrentBrandID));
		    foreach (KbArticleEntity article in brandArticles)
			{
				if (article.LanguageID == languageID)
				{
					//Check that the article is not deleted or in draft (for non-staff)
					if (!article.IsDeleted)
					{
						// Agents see draft and private articles; everyone else sees only articles
						// that are neither.
						if ((!article.IsDraft && !article.IsPrivate) || loadPrivateArticles)
						{
                            //check role permission is for article's category
                            if (UserHelper.PortalUser.HasPermission(RolePageActionPermissionTypes.KbArticle_View, article.KbCategoryID) && !articlesAdded.Contains(article.KbArticleID))
							{
								KBSearchQueries.KBViewResultsSummaryData result = new KBSearchQueries.KBViewResultsSummaryData();
								result.ArticleID = article.KbArticleID;
								result.CategoryID = article.KbCategoryID;
								// Articles added here have no view data in the window, so they
								// rank at zero views.
								result.NumberOfViews = 0;
								result.Subject = article.Subject;
								result.DateCreatedUTC = article.DateCreatedUTC;
								result.DateModifiedUTC = article.DateModifiedUTC;
								
								SearchResults.Add(result);
								articlesAdded.Add(article.KbArticleID);
							}
						}
					}
				}
			}

			KbCategoryEntity category;
			if (ParentCategoryID != 0)
			{
				// ParentCategoryID must be a key in the category dictionary, or the indexer
				// throws; zero selects the root title instead.
				category = Categories[ParentCategoryID];
				Title = string.Format(Strings.Main.WebParts.KBAllArticles.Title, category.CategoryName);
			}
			else
			{
				Title = Strings.Main.WebParts.KBAllArticles.TitleInRoot;
			}
			
			GenerateGrid();
		}
		
		private void SetupGrid()
		{
			// Columns are cleared first because GenerateGrid runs on load and again on every sort
			// change.
			HyperGrid1.Columns.Clear();
			HyperGrid1.SortUpImg = UserHelper.SelectedSkinVPath + "Images/misc/up.gif";
			HyperGrid1.SortDownImg = UserHelper.SelectedSkinVPath + "Images/misc/down.gif";
			
			// Links use ArticleID and UrlSubject in the KB/a{id}/{subject}.aspx form.
			HGLinkColumn col = HyperGrid1.AddColumn(new HGLinkColumn("Subject", Title, "ArticleID,UrlSubject", WebPath.VirtualAppPath + "KB/a{0}/{1}.aspx"));
			col.EnableSorting("Subject:a", "Subject:d");
			col.CssClass = "lc";
			
			if (ShowViews)
			{
				HGNumberColumn col2 = HyperGrid1.AddColumn(new HGNumberColumn("NumberOfViews", GlobalStrings.Views));
				col2.EnableSorting("NumberOfViews:a", "NumberOfViews:d", "NumberOfViews:d");
				col2.HorizontalAlign = HorizontalAlign.Right;
			}
		}
		
		private void HyperGrid1_SortChanged(object sender, HyperGrid.SortChangedEventArgs args)
		{
			GenerateGrid();
		}
		
		protected override void GenerateGrid()
		{
			SetupGrid();
			
			KBSearchQueries.KBViewResultsSummaryDataComparer c = new KBSearchQueries.KBViewResultsSummaryDataComparer();
			// The sort string has the form field:direction. "Subject:d" sorts by subject
			// descending; an empty or unknown field falls back to views descending.
			string[] sortMode = HyperGrid1.SortString.Split(':');
			switch (sortMode[0].ToLowerInvariant())
			{
				case "datemodifiedutc":
					c.SortMode = KBSearchQueries.KBViewResultsSummaryDataComparer.SortModes.DateModifiedUTC;
					break;
				case "subject":
					c.SortMode = KBSearchQueries.KBViewResultsSummaryDataComparer.SortModes.Subject;
					break;
				case "numberofviews":
					c.SortMode = KBSearchQueries.KBViewResultsSummaryDataComparer.SortModes.NumberOfViews;
					break;
				default:
					c.SortMode = KBSearchQueries.KBViewResultsSummaryDataComparer.SortModes.NumberOfViews;
					c.SortDescending = true;
					break;
			}
            if (sortMode.Length >= 2)
            {
                // A direction part, when present, overrides the default, so "numberofviews:a"
                // sorts views ascending.
                c.SortDescending = sortMode[1].EqualsInvariant("d");
            }

			SearchResults.Sort(c);

            if (AllowPaging)
            {
				// Paging is turned off when everything fits on one page; with 10 per page, 25
				// results keep paging and 8 do not.
				AllowPaging = (SearchResults.Count > HyperPager1.ItemsPerPage);
				
                HyperGrid1.QuickBind(SearchResults, HyperPager1, HyperPager1.ItemsPerPage);
			}
			else
			{
				HyperGrid1.QuickBind(SearchResults);
			}
			
		}
		
		
		protected override void OnPreRender(EventArgs e)
		{
			// Visibility is set before base.OnPreRender, so the base part sees the final value.
			this.Visible = ((SearchResults.Count > 0) && UserHelper.PortalUser.HasAnyKbPermissions());
			base.OnPreRender(e);
		}
		#endregion
	}
}
