namespace BridaNix.Business.Tickets
{
	using System;
	using System.Collections.Generic;
	using System.Text.RegularExpressions;
	using System.Web;

	using EvbeDex.Events;
	using EvbeDex.Common.Text;
	using BridaNix.Data;
	using BridaNix.MRS.HelperClasses;
	using BridaNix.Data.HelperClasses;
	using BridaNix.Data.Caching;
	using BridaNix.Data.Enums;
    
    /// <summary>
	/// Misc functions for Ticket logic
    /// </summary>
    public static class TicketHelperFunctions
    {
        #region Class Members

        /// <summary>
        /// Only a whole tag followed by whitespace is removed, so "Re:Topic" and "Software: down"
        /// are kept as they are, while "RE[2]: Topic" becomes "Topic".
        /// </summary>
        private static readonly Regex rxRemoveForwardReplyTags = new Regex("\\b(re(?:\\[\\d+\\])?:\\s|fw:\\s|fwd:\\s|SPAM-LOW:\\s|SPAM-MED:\\s|SPAM-HIGH:\\s)", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        private static readonly Regex rxSpaces = new Regex("\\s+", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        /// <summary>
        /// Matches bracketed ticket numbers shaped like 3-8-4 hex digits, for example
        /// "[ABC-12345678-1A2B]".
        /// </summary>
        private static readonly Regex rxTicketNumber = new Regex(@"\[(?<ticketnumber>[\da-fA-F]{3}-[\da-fA-F]{8}-[\da-fA-F]{4})\]", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        #endregion

        #region Functions

        /// <summary>
        /// Strips down an email Subject to only illustrate the original subject (excluding ReFwd tags)
        /// </summary>
        /// <param name="subject">
        /// Subject string
        /// </param>
        /// <param name="stripTicketNumbers">
        /// Indicates if ticket numbers in the subject should also be removed
        /// </param>
        /// <returns>
        /// Cleaned up subject
        /// </returns>
        public static string StripDownEmailSubject(string subject, bool stripTicketNumbers)
        {
            // Tags are removed wherever they appear, so for "Re: Fwd: Hello" both tags are
            // stripped, giving "Hello".
            string newSub = rxRemoveForwardReplyTags.Replace(subject, "");

            if (stripTicketNumbers)
                newSub = rxTicketNumber.Replace(newSub, "");

            // Collapses the gaps left by the removed tags and ticket numbers, so "Re:
            // [ABC-12345678-1A2B] Hi" becomes " Hi". Leading and trailing spaces are not trimmed.
            newSub = rxSpaces.Replace(newSub, " ");

            return newSub;
        }

     	/// <summary>
		/// Creates EmailHeaders block based on Ticket's Top Reply
		/// </summary>
		/// <param name="topReply"></param>
		/// <returns>a HTML string with Reply headers</returns>
		public static string GetEmailHeadersAreaHtml( TicketMessageEntity topReply )
		{
			// Every message value is HTML-encoded because sender names and subjects come from
			// e-mail content. Only the labels from GlobalStrings are inserted as they are.
			string htmlReply =  string.Format(
				"<FONT face=\"Tahoma, Arial, Sans-Serif\" size=2>\r\n"
				+ "<HR align=center width=\"100%\" SIZE=2>\r\n"
				+ "<B>{5}</B>: {0}<br/>\r\n"
				+ "<B>{6}</B>: {3:ddd, dd MMM yyyy HH:mm:ss} {4}<br/>\r\n"
				+ "<B>{7}</B>: {1}<br/>\r\n"
				+ "<B>{8}</B>: {2}</font>",
				HttpUtility.HtmlEncode(topReply.DecodedFrom), // {0}
				HttpUtility.HtmlEncode(topReply.ToAddress), // {1}
				HttpUtility.HtmlEncode(topReply.DecodedSubject), // {2}
				topReply.DateReceivedUTC.ToLocalTime(), // {3}
				HttpUtility.HtmlEncode(topReply.DateReceivedUTC.ToString("zzz").Replace(":", string.Empty)),  // {4}
				GlobalStrings.From, // {5}
				GlobalStrings.Sent, // {6}
				GlobalStrings.To, // {7}
				GlobalStrings.Subject); // {8}

			return htmlReply;
		}

		/// <summary>
		/// Creates EmailHeaders block based on Ticket's Top Reply
		/// </summary>
		/// <param name="topReply"></param>
		/// <returns>a Plain text string with Reply headers</returns>
		public static string GetEmailHeadersAreaPlainText( TicketMessageEntity topReply )
		{
			// The plain-text version does not encode the message values. ReplyPadding is placed in
			// front of each header line, so it can act as a quote prefix.
			string plainTextReply =  string.Format(
				"________________________________\r\n"
				+ "{9}{5}: {0}\r\n"
				+ "{9}{6}: {3:ddd, dd MMM yyyy HH:mm:ss} {4}\r\n"
				+ "{9}{7}: {1}\r\n"
				+ "{9}{8}: {2}",
				topReply.DecodedFrom, // {0}
				topReply.ToAddress, // {1}
				topReply.DecodedSubject, // {2}
				topReply.DateReceivedUTC.ToLocalTime(), // {3}
				HttpUtility.HtmlEncode(topReply.DateReceivedUTC.ToString("zzz").Replace(":", string.Empty)),  // {4}
				GlobalStrings.From, // {5}
				GlobalStrings.Sent, // {6}
				GlobalStrings.To, // {7}
				GlobalStrings.Subject, // {8}
				GlobalSettings.Settings.ReplyPadding); // {9}

			return plainTextReply;
		}

		/// <summary>
		/// Creates the default customer profile fields
		/// </summary>
		/// <param name="ticketId">Unique identifier of the ticket</param>
		/// <param name="fromAddress">From address of the ticket message</param>
		public static void CreateDefaultTicketFields(int ticketId, string fromAddress)
		{
			// Only fields whose SpecialMapping is UserEmailAddress or UserDisplayName are filled
			// in; every other custom field is left untouched.
			IEnumerable<CustomDataFieldEntity> customDataFields = CustomDataFieldCache.GetAll();

			foreach (CustomDataFieldEntity field in customDataFields)
			{
				if (field.SpecialMapping == "UserEmailAddress")
				{
					// A parse or save failure on one field is swallowed, so ticket creation
					// continues and the other fields are still tried.
					try
					{
						CustomDataFieldInTicketEntity cdf = new CustomDataFieldInTicketEntity()
						{
							TicketID = ticketId,
							CustomFieldID = field.CustomFieldID,
							DataContent = EmailParser.GetEmailAddress(fromAddress)
						};

						// No row is saved when nothing can be parsed from the address, so an empty
						// value is never stored.
						if (cdf.DataContent.HasValue())
							cdf.Save();
					}
					catch
					{
						// Do nothing
					}
				}
				else if (field.SpecialMapping == "UserDisplayName")
				{
					try
					{
						CustomDataFieldInTicketEntity cdf = new CustomDataFieldInTicketEntity()
						{
							TicketID = ticketId,
							CustomFieldID = field.CustomFieldID,
							DataContent = EmailParser.GetEmailFriendlyNameEncoded(fromAddress)
						};

						if (cdf.DataContent.HasValue())
							cdf.Save();
					}
					catch
					{
						// Do nothing
					}
				}
			}
		}

		#endregion
	}
}
