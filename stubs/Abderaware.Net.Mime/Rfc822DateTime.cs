// Stand-in for the Abderaware MIME library (Abderaware.Net.Mime), which no registry serves; the MIME
// work hands on to MimeKit. Written from its callers: the date of a Date header.
using System;
using MimeKit.Utils;

namespace Abderaware.Net.Mime
{
	public static class Rfc822DateTime
	{
		/// <summary>
		/// The time as an RFC 5322 date ("Tue, 05 Mar 2024 14:07:00 +0100"); a time that is not UTC is
		/// taken as local time.
		/// </summary>
		public static string ToString(DateTime value)
		{
			return DateUtils.FormatDate(new DateTimeOffset(value));
		}
	}
}
