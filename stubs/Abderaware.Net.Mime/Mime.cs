// Stand-in for the Abderaware MIME library (Abderaware.Net.Mime): parts, headers and messages
// written out as RFC 2045 MIME. Bodies are written as given: the callers encode them and set
// Content-Transfer-Encoding themselves. Attached files are written in base64.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Abderaware.Net.Mime
{
	public class Header
	{
		public Header()
		{
		}

		public Header(string name, string value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; set; }
		public string Value { get; set; }
	}

	/// <summary>Headers in the order added; the indexer replaces the header of that name.</summary>
	public class HeaderCollection
	{
		private readonly List<Header> headers = new List<Header>();

		public Header this[string name]
		{
			get { return headers.Find(h => string.Equals(h.Name, name, StringComparison.OrdinalIgnoreCase)); }
			set
			{
				headers.RemoveAll(h => string.Equals(h.Name, name, StringComparison.OrdinalIgnoreCase));
				if (value != null)
					headers.Add(value);
			}
		}

		public void Add(Header header)
		{
			headers.Add(header);
		}

		internal void WriteTo(StringBuilder sb)
		{
			foreach (Header h in headers)
				sb.Append(h.Name).Append(": ").Append(h.Value).Append("\r\n");
		}
	}

	/// <summary>The parameters of the Content-Type header, such as charset.</summary>
	public class ParameterCollection
	{
		private readonly List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();

		public void Add(string name, string value)
		{
			items.Add(new KeyValuePair<string, string>(name, value));
		}

		public void Remove(string name)
		{
			items.RemoveAll(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase));
		}

		internal void WriteTo(StringBuilder sb)
		{
			foreach (var p in items)
				sb.AppendFormat(";\r\n\t{0}=\"{1}\"", p.Key, p.Value);
		}
	}

	public class Part
	{
		public Part(string contentType, string contentSubtype)
		{
			ContentType = contentType;
			ContentSubtype = contentSubtype;
			ContentSubtypeParameters = new ParameterCollection();
			Headers = new HeaderCollection();
			Parts = new List<Part>();
			Body = string.Empty;
		}

		public string ContentType { get; private set; }
		public string ContentSubtype { get; private set; }
		public ParameterCollection ContentSubtypeParameters { get; private set; }
		public HeaderCollection Headers { get; private set; }
		public List<Part> Parts { get; private set; }
		public string Body { get; set; }

		internal void WriteTo(StringBuilder sb)
		{
			bool multipart = string.Equals(ContentType, "multipart", StringComparison.OrdinalIgnoreCase);
			string boundary = "----=_Part_" + Guid.NewGuid().ToString("N");
			sb.AppendFormat("Content-Type: {0}/{1}", ContentType, ContentSubtype);
			ContentSubtypeParameters.WriteTo(sb);
			if (multipart)
				sb.AppendFormat(";\r\n\tboundary=\"{0}\"", boundary);
			sb.Append("\r\n");
			Headers.WriteTo(sb);
			sb.Append("\r\n");
			if (!multipart)
			{
				sb.Append(Body);
				if (!Body.EndsWith("\r\n"))
					sb.Append("\r\n");
				return;
			}
			foreach (Part part in Parts)
			{
				sb.Append("--").Append(boundary).Append("\r\n");
				part.WriteTo(sb);
			}
			sb.Append("--").Append(boundary).Append("--\r\n");
		}
	}

	public class Message : Part, IDisposable
	{
		public Message(string contentType, string contentSubtype) : base(contentType, contentSubtype)
		{
		}

		public string Subject { get; set; }
		public string From { get; set; }
		public string ReplyTo { get; set; }
		public string To { get; set; }
		public string CC { get; set; }
		/// <summary>Kept for the sender; not written into the message.</summary>
		public string BCC { get; set; }
		public string Date { get; set; }

		/// <summary>Adds the file as a base64 attachment under the given name.</summary>
		public void AttachFile(string path, string fileName)
		{
			Part part = new Part("application", "octet-stream");
			part.ContentSubtypeParameters.Add("name", fileName);
			part.Headers.Add(new Header("Content-Transfer-Encoding", "base64"));
			part.Headers.Add(new Header("Content-Disposition", string.Format("attachment; filename=\"{0}\"", fileName)));
			part.Body = Convert.ToBase64String(File.ReadAllBytes(path), Base64FormattingOptions.InsertLineBreaks);
			Parts.Add(part);
		}

		public void WriteToFile(string path)
		{
			StringBuilder sb = new StringBuilder();
			AddAddressHeader(sb, "From", From);
			AddAddressHeader(sb, "Reply-To", ReplyTo);
			AddAddressHeader(sb, "To", To);
			AddAddressHeader(sb, "CC", CC);
			AddAddressHeader(sb, "Subject", Subject);
			AddAddressHeader(sb, "Date", Date ?? Rfc822DateTime.ToString(DateTime.Now));
			sb.Append("MIME-Version: 1.0\r\n");
			WriteTo(sb);
			File.WriteAllText(path, sb.ToString(), Encoding.ASCII);
		}

		private static void AddAddressHeader(StringBuilder sb, string name, string value)
		{
			if (!string.IsNullOrEmpty(value))
				sb.Append(name).Append(": ").Append(value).Append("\r\n");
		}

		public void Dispose()
		{
		}
	}

	public static class Rfc822DateTime
	{
		/// <summary>The date as RFC 822 writes it, e.g. "Tue, 05 Mar 2024 14:07:09 +0100".</summary>
		public static string ToString(DateTime date)
		{
			TimeSpan offset = TimeZone.CurrentTimeZone.GetUtcOffset(date);
			string zone = (offset < TimeSpan.Zero ? "-" : "+") + offset.Duration().ToString("hhmm", CultureInfo.InvariantCulture);
			return date.ToString("ddd, dd MMM yyyy HH:mm:ss ", CultureInfo.InvariantCulture) + zone;
		}
	}
}
