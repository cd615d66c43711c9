using System;

namespace BridaNix.HelperClasses.Tracking
{
	/// <summary>
	/// A serializable class for tracking a page visit's history.
	/// </summary>
	[Serializable]
	public class PageHistory
	{
		/// <summary>
		/// Creates an instance of <see cref="PageHistory"/>.
		/// </summary>
		public PageHistory()
		{
			// Empty strings rather than null let callers read and concatenate these fields without
			// null checks.
			URL = string.Empty;
			PageTitle = string.Empty;
			// DateTime.MinValue marks a visit that has not been stamped yet. Callers should test
			// for it before showing or comparing the time.
			VisitedAtUTC = DateTime.MinValue;
			Duration = TimeSpan.Zero;
			LastIdleTime = TimeSpan.Zero;
			// Hits starts at zero and only counts views recorded after construction.
			Hits = 0;
		}

		/// <summary>
		/// A path or URL to a page
		/// </summary>
		public string URL { get; set; }

		/// <summary>
		/// The title of the page visited
		/// </summary>
		public string PageTitle { get; set; }

		/// <summary>
		/// The date and time in UTC that the page was visited
		/// </summary>
		public DateTime VisitedAtUTC { get; set; }

		/// <summary>
		/// The last amount of time the user was on the page idle with no action
		/// </summary>
		public TimeSpan LastIdleTime { get; set; }

		/// <summary>
		/// The amount of time on the page
		/// </summary>
		public TimeSpan Duration { get; set; }

		/// <summary>
		/// The number of times the person viewed the page
		/// </summary>
		public int Hits { get; set; }
	}
}
