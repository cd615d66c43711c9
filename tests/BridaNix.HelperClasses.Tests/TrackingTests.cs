using System;
using System.Linq;
using System.Web;
using BridaNix.Business.Tests;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses.HTTPHandlers;
using Xunit;

namespace BridaNix.HelperClasses.Tests
{
	/// <summary>
	/// A visitor's pages, reported by the tracking script of the site to the tracking handler
	/// (SiteTrackingHandler), as the tracking classes keep them.
	/// </summary>
	[Collection("database")]
	public class TrackingTests
	{
		public TrackingTests(DatabaseFixture db) { }

		/// <summary>One call of the tracking script: a page load (firstrun) or a check-in from the open page.</summary>
		internal static void Hit(string visitorId, string page, string title, bool firstRun)
		{
			Web.Request("http://localhost/SiteTracking.ashx", "visitorId=" + visitorId + "&firstrun=" + (firstRun ? "true" : "false") +
				"&pp=" + HttpUtility.UrlEncode(page) + "&dt=" + HttpUtility.UrlEncode(title) + "&ref=" + HttpUtility.UrlEncode("http://search.example.com/?q=shoes"));
			new SiteTrackingHandler().ProcessRequest(HttpContext.Current);
		}

		[Fact]
		public void VisitorPageHits_AreRecordedPerVisitor()
		{
			string visitor = Guid.NewGuid().ToString("n");
			Hit(visitor, "http://shop.example.com/", "Home", true);
			Hit(visitor, "http://shop.example.com/", "Home", false);
			Hit(visitor, "http://shop.example.com/shoes.html", "Shoes", true);

			UserTrackingItem item = UserTrackingItemList.GetTrackingItem(visitor);
			Assert.Equal(2, item.PageViews);
			Assert.Equal("http://shop.example.com/", item.InitialPage);
			Assert.Equal("http://search.example.com/?q=shoes", item.InitialReferrer);
			Assert.Equal("http://shop.example.com/shoes.html", item.CurrentPage);
			Assert.Equal("Shoes", item.CurrentPageTitle);
			Assert.Equal(new[] { "http://shop.example.com/", "http://shop.example.com/shoes.html" }, item.UserPageHistory.Select(h => h.URL));
			Assert.Equal(1, item.UserPageSummary["http://shop.example.com/shoes.html"].Hits);
			Assert.Equal(UserTrackingItem.TrackingState.Active, item.LiveTrackingState);
			Assert.Contains(item, UserTrackingItemList.GetCurrent());
		}
	}
}
