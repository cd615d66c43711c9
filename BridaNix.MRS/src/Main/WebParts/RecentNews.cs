/*
 * Shows a side panel of recent published news for the portal user. OnLoad fills NewsItems from the
 * page cache, or builds it from every item that is neither deleted nor a draft, sorts it and
 * caches it. OnPreRender hides the panel unless the user may view news and at least one item is
 * due and visible to them. RenderChildren then writes up to MaxResults items matching the current
 * brand and language, followed by a link to the news root. A failure while loading is swallowed,
 * and the null and count checks then keep the panel hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;

using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.Web.ValidatedControls;

using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data.HelperClasses;
using System.Web.Script.Serialization;
using System.ComponentModel;
using System.Web.UI.WebControls;

namespace BridaNix.MRS.Main.WebParts
{
	public class RecentNews : CustomerSidePanelBase
	{
		private List<NewsItemEntity> NewsItems;
		/// <summary>
		/// The key is constant, so one cached list is shared by every user; per-user filtering
		/// happens only at render time.
		/// </summary>
		private const string cacheKey = "{118264DC-03AD-4d52-819F-803FD1E66EEC}";

		[Personalizable( PersonalizationScope.User )]
		[Category( "Functionality" )]
		[WebBrowsable( true )]
		[Bindable( true )]
		public int MaxResults { get; set; }

    public RecentNews()
		{
			// Default row limit, which each user can change through personalization.
			this.MaxResults = 3;
		}
		protected override void OnInit( EventArgs e )
		{
			this.EnableViewState = false;
			this.Title = Strings.Main.WebParts.RecentNews.Title;
			base.OnInit( e );
		}

		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );
			try
			{
				NewsItems = this.Page.Cache[ cacheKey ] as List<NewsItemEntity>;
				if ( NewsItems == null )
				{
					NewsItems = new List<NewsItemEntity>();
					foreach ( NewsItemEntity entity in NewsItemEntity.GetAll() )
					{
						if ( !entity.IsDeleted && !entity.IsDraft )
						{
							NewsItems.Add( entity );
						}
					}
					NewsItems.Sort();
					// Absolute expiry, so added or edited items can take up to five minutes to
					// appear.
					this.Page.Cache.Insert( cacheKey, NewsItems, null, System.DateTime.UtcNow.AddMinutes( 5 ), System.Web.Caching.Cache.NoSlidingExpiration );
				}
			}
			catch
			{
			}
		}

		protected override void OnPreRender( EventArgs e )
		{
			base.OnPreRender( e );
			// The panel starts hidden and becomes visible at the first item that would pass the
			// render filter.
			this.Visible = false;

			if ( ( NewsItems != null && NewsItems.Count > 0 && MRS.HelperClasses.UserHelper.PortalUser.HasPermission( Data.Enums.RolePermissionsArea.NewsItems, Data.Enums.RolePageActionPermissionTypes.NewsItem_View ) ) )
			{
				foreach ( NewsItemEntity newsItem in NewsItems )
				{
					// Brand and language are not checked here, so the panel can show with only the
					// more-news link.
					if ( !newsItem.IsDeleted && !newsItem.IsDraft && ( !newsItem.IsPrivate || MRS.HelperClasses.UserHelper.PortalUser.IsLocalAgent ) && System.DateTime.UtcNow >= newsItem.EventDateUTC )
					{
						this.Visible = true;
		  			break;
					}
        }
			}
		}

		protected override void RenderChildren( HtmlTextWriter writer )
		{
			base.RenderChildren( writer );
			writer.Write( "<table class='cDataTable'>" );

			int currentLanguageID = BridaNix.HelperClasses.Languages.LanguageHelper.GetLanguageId( EvbeDex.Web.Localization.Translation.CurrentTranslation.UICultureName );
			int count = this.MaxResults;
			foreach ( NewsItemEntity newsItem in NewsItems )
			{
				if ( !newsItem.IsDeleted && !newsItem.IsDraft && ( !newsItem.IsPrivate || MRS.HelperClasses.UserHelper.PortalUser.IsLocalAgent ) && System.DateTime.UtcNow >= newsItem.EventDateUTC )
				{
					if ( !newsItem.DisplayInAllBrands )
					{
						List<NewsItemBrandEntity> newsBrandEntities = NewsItemBrandEntity.GetAllForNewsItem( newsItem.NewsItemID );
						if ( !newsBrandEntities.Any( b => b.BrandID == CurrentBrandID ) )
						{
							continue;
						}
					}
					
					// A LanguageID of zero or less marks an item shown in every language.
					if ( newsItem.LanguageID <= 0 || newsItem.LanguageID == currentLanguageID )
					{
						// The limit is checked before writing, so with MaxResults 3 the loop stops
						// at the fourth matching item, and 0 writes none.
						if ( count == 0 )
						{
							break;
						}
						string URL = UrlFactory.NewsItemPage( newsItem.NewsItemID, newsItem.Subject );

						// The date uses the long date format in the user's time zone, and the
						// subject stands in when there is no short summary.
						writer.Write( "<tr><td><div class='RecentNewsDate'><a href=\"{2}\">{0:D}</a></div></td></tr><tr><td><div class='RecentNewsText'>{1}</div></td></tr>", MRS.HelperClasses.UserHelper.PortalUser.TimeZone.ConvertFromUtc( newsItem.EventDateUTC ), !string.IsNullOrEmpty( newsItem.SummaryShort ) ? newsItem.SummaryShort : newsItem.Subject, URL, MRS.HelperClasses.UserHelper.SelectedSkinVPath );
						count--;
					}
				}
			}

			writer.Write( "<tr><td class='ar'><a href='{1}'>{0}</a></td></tr>", Strings.Main.WebParts.RecentNews.MoreNews, UrlFactory.NewsRoot() );
			writer.Write( "</table>" );
		}
	}
}
