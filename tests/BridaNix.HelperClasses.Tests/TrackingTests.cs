using System;
using System.Linq;
using System.Web;
using BridaNix.Data.Tests;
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

		[Fact]
		public void TrackingRules_RemovedRestoredAndTimedOutVisitors()
		{
			string removed = Guid.NewGuid().ToString("n"), silent = Guid.NewGuid().ToString("n");
			Hit(removed, "http://shop.example.com/", "Home", true);
			Hit(silent, "http://shop.example.com/", "Home", true);

			// An agent removes a visitor: the visitor leaves the current list but stays as removed,
			// and the page check-ins of a removed visitor no longer count.
			UserTrackingItemList.SetAction(removed, (int)SiteTrackingHandler.ImgHeightActions.DisableAsyncCallback);
			Hit(removed, "http://shop.example.com/", "Home", false);
			UserTrackingItem item = UserTrackingItemList.GetTrackingItem(removed);
			Assert.DoesNotContain(item, UserTrackingItemList.GetCurrent());
			Assert.Contains(item, UserTrackingItemList.GetRemovedUsers());
			Assert.Equal(UserTrackingItem.TrackingState.Removed, item.LiveTrackingState);

			// Restored, the visitor waits as pending until the next check-in makes it active again.
			UserTrackingItemList.SetAction(removed, (int)SiteTrackingHandler.ImgHeightActions.EnableAsyncCallback);
			Assert.True(item.CallbackPending);
			Assert.DoesNotContain(item, UserTrackingItemList.GetRemovedUsers());

			// A visitor who stops checking in is dropped by the sweep, an invitation still out
			// counted as ignored.
			UserTrackingItem gone = UserTrackingItemList.GetTrackingItem(silent);
			UserTrackingItemList.SetAction(silent, (int)SiteTrackingHandler.ImgHeightActions.InviteChat);
			gone.LastAsyncHitDateUTC = DateTime.UtcNow.AddSeconds(-UserTrackingItemList.SessionTimeout - 1);
			UserTrackingItemList.UpdateItems();
			Assert.Null(UserTrackingItemList.GetTrackingItem(silent));
			Assert.Equal(1, gone.ChatInvitesSent);
			Assert.Equal(1, gone.ChatInvitesIgnored);
			Assert.NotNull(UserTrackingItemList.GetTrackingItem(removed));
		}

		[Fact]
		public void TrackingScripts_MessageWithoutTextAndVirtualPageWithAQuote()
		{
			// A message without text still gives its script, with an empty message.
			string script = new TrackMessage { Title = "Chat room" }.GenerateScript();
			Assert.Contains("msg.Message = \"\";", script);

			// The virtual page name stays inside its script string.
			Assert.Contains("TrackVirtualPage('Men\\u0027s shoes');", TrackScriptFactory.GenerateScript("Men's shoes", false, false));
		}
	}
}
