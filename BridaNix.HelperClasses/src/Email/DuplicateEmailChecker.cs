using System;
using System.Collections.Generic;

namespace BridaNix.HelperClasses.Email
{
	/// <summary>
	/// This class checks a limited type duplicate email concept, where we have a limit of emails over a certain span.  If we have received
	/// more emails than the limit set, we mark it as a duplicate.  Once that expires, the person is allowed to send again the same
	/// number of emails within the specified timespan.
	/// </summary>
	public class DuplicateEmailChecker
	{
		/// <summary>
		/// The time to keep email addresses in this checker
		/// </summary>
		private readonly TimeSpan KeepTime;

		/// <summary>
		/// The limit of emails received with the same email address to be considered a duplicate
		/// </summary>
		private readonly int Limit;

		/// <summary>
		/// The key is the email address, and the value represents the number of CountReplyRecieved calls
		/// this address has had to search.  If the value goes over the limit, it's considered a duplicate
		/// </summary>
		private readonly Dictionary<string, MailInfo> htRecords = new Dictionary<string, MailInfo>();
		
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="keepTime"></param>
		/// <param name="limit"></param>
		public DuplicateEmailChecker(TimeSpan keepTime, int limit)
		{
			KeepTime = keepTime;
			Limit = limit;
		}

		/// <summary>
		/// Count a reply received
		/// </summary>
		/// <param name="fromAddress">From email address</param>
		public void CountReplyRecieved(string fromAddress)
		{
			// The key is the bare address from MailHelper, so display names do not split one
			// sender into several entries.
			string md5Hash = GenerateHash(fromAddress);

			// Expired entries are removed before counting, so a sender whose entry lapsed starts
			// again at 1.
			KillExpired(); //We check on the add, we could also have the worker process clean this occasionally

			MailInfo mailInfo;
			// Each new message pushes the expiry forward, so a sender who keeps writing within
			// KeepTime never resets.
			if (!htRecords.TryGetValue(md5Hash, out mailInfo))
			{
				mailInfo = new MailInfo(1, DateTime.UtcNow.Add(KeepTime));
				htRecords[md5Hash] = mailInfo;
			}
			else
			{
				mailInfo.Count++;

				//Note: this allows it to be "extended" because a user can keep sending to force the duplicate to not be sent by deleting the item after the fact.
				mailInfo.Expiration = DateTime.UtcNow.Add(KeepTime);
			}
		}

		/// <summary>
		/// Does a check on the email address to see if it's a "repeat" address as we call it.  If we've at least met the limit quoted, we return true
		/// </summary>
		/// <param name="fromAddress">From email address</param>
		/// <returns>True for a repeat, false otherwise</returns>
		public bool IsRepeat(string fromAddress)
		{
			bool repeat = false;
			string md5Hash = GenerateHash(fromAddress);
			MailInfo mailInfo;
			// A sender is a repeat only past the limit: with Limit 3, the fourth counted message
			// makes IsRepeat true.
			if (htRecords.TryGetValue(md5Hash, out mailInfo) && mailInfo.Count > Limit && mailInfo.Expiration >= DateTime.UtcNow)
				repeat = true;

			return repeat;
		}

		/// <summary>
		/// Generate a hash for a given email address
		/// </summary>
		/// <param name="fromAddress">Email address including name or just email address</param>
		/// <returns>Email address for the given "From" address</returns>
		private static string GenerateHash(string fromAddress)
		{
			// If the address cannot be parsed, the lowercased, trimmed string serves as the key.
			try
			{
				return MailHelper.GetEmailAddress(fromAddress);
			}
			catch
			{
				//Hmm...just use the whole string, maybe?
				return fromAddress.ToLowerInvariant().Trim();
			}
		}

		/// <summary>
		/// Kills expired entries
		/// </summary>
		private void KillExpired()
		{
			// Keys are gathered first because a Dictionary cannot be changed while it is being
			// enumerated.
			List<string> expiredEntries = new List<string>(htRecords.Count);
			foreach (KeyValuePair<string, MailInfo> mailInfo in htRecords)
			{
				if (mailInfo.Value.Expiration < DateTime.UtcNow)
					expiredEntries.Add(mailInfo.Key);
			}

			foreach (string md5 in expiredEntries)
				htRecords.Remove(md5);
		}

		/// <summary>
		/// Private class to hold the info on a mail and it's expiration
		/// </summary>
		private class MailInfo
		{
			public int Count = 0;
			public DateTime Expiration;

			public MailInfo(int count, DateTime expiration)
			{
				Count = count;
				Expiration = expiration;
			}
		}
	}
}
