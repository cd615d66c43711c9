/*
 * Tracks one agent's presence in a chat channel, with join, last-message and last-check times in
 * UTC and an AFK flag; Duration and Idle are measured from the current UTC time.
 */
using System;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Tracking
{
	[Serializable]
	public class AgentChannelParticipation
	{

		public AgentChannelParticipation()
		{
			this.ChannelID = 0;
			// All three times start at the same moment, so a new instance reports Duration and
			// Idle near zero.
			this.LastAsyncCheckUTC = DateTime.UtcNow;
			this.LastMessageSentUTC = DateTime.UtcNow;
			this.FirstJoinedUTC = DateTime.UtcNow;
			this.IsAfk = false;
		}

		public int ChannelID { get; set; }
		
		public DateTime LastAsyncCheckUTC { get; set; }

		public DateTime LastMessageSentUTC { get; set; }
		public DateTime LastMessageSentLocal
		{
			get
			{
				var timeStamp = LastMessageSentUTC;
				// DateTime.MinValue is returned as is and not converted, so an unset time stays
				// recognisable.
				if (timeStamp != DateTime.MinValue)
					timeStamp = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(timeStamp);
				return timeStamp;
			}
		}

		public DateTime FirstJoinedUTC { get; set; }
		public DateTime FirstJoinedLocal
		{
			get
			{
				var timeStamp = FirstJoinedUTC;
				if (timeStamp != DateTime.MinValue)
					timeStamp = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(timeStamp);
				return timeStamp;
			}
		}

		public TimeSpan Duration
		{
			get
			{
				// An agent who joined ten minutes ago gives about 00:10:00.
				return DateTime.UtcNow.Subtract(FirstJoinedUTC);
			}
		}

		public TimeSpan Idle
		{
			get
			{
				return DateTime.UtcNow.Subtract(LastMessageSentUTC);
			}
		}

		public bool IsAfk { get; set; }

	}
}
