// Stand-in for the Abderaware MIME library (Abderaware.Net.Mime), which no registry serves; the MIME
// work hands on to MimeKit. Written from its callers: a body part of the given content type whose Body
// the caller has already encoded as its Content-Transfer-Encoding header says.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MimeKit;
using MimeKit.Utils;

namespace Abderaware.Net.Mime
{
	public class Part
	{
		internal const string TransferEncodingField = "Content-Transfer-Encoding";

		internal readonly string ContentType;
		internal readonly string ContentSubtype;

		public Part(string type, string subtype)
		{
			ContentType = type;
			ContentSubtype = subtype;
		}

		/// <summary>The body text, already in the transfer encoding of the Content-Transfer-Encoding field.</summary>
		public string Body { get; set; }

		/// <summary>The parameters of the Content-Type field (charset, ...).</summary>
		public Dictionary<string, string> ContentSubtypeParameters { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public HeaderCollection Headers { get; } = new HeaderCollection();

		internal virtual MimeEntity ToMimeEntity()
		{
			MimePart part = ToMimePart();
			CopyHeaders(part.Headers);
			return part;
		}

		/// <summary>
		/// The part with its content type and body. A body given quoted-printable or base64 is written
		/// as it is; a 7bit or 8bit one is the text itself in the charset parameter's encoding. With no
		/// Content-Transfer-Encoding field MimeKit chooses one.
		/// </summary>
		internal MimePart ToMimePart()
		{
			MimePart part = new MimePart(ContentType, ContentSubtype);
			foreach (KeyValuePair<string, string> parameter in ContentSubtypeParameters)
				part.ContentType.Parameters[parameter.Key] = parameter.Value;

			Header field = Headers[TransferEncodingField];
			ContentEncoding encoding = ContentEncoding.Default;
			if (field != null)
				MimeUtils.TryParse(field.Value, out encoding);

			bool encoded = encoding == ContentEncoding.QuotedPrintable || encoding == ContentEncoding.Base64 || encoding == ContentEncoding.UUEncode;
			string charset;
			Encoding textEncoding = encoded ? Encoding.ASCII
				: ContentSubtypeParameters.TryGetValue("charset", out charset) ? Encoding.GetEncoding(charset) : Encoding.UTF8;
			part.Content = new MimeContent(new MemoryStream(textEncoding.GetBytes(Body ?? "")), encoded ? encoding : ContentEncoding.Default);
			part.ContentTransferEncoding = field != null ? encoding : part.GetBestEncoding(EncodingConstraint.SevenBit);
			return part;
		}

		/// <summary>
		/// The caller's fields other than Content-Transfer-Encoding (which ToMimePart applies). A value
		/// of plain ASCII is written as it is, so that readers of the spool's own fields (x-st-*) find
		/// it unchanged; any other is encoded by MimeKit.
		/// </summary>
		internal void CopyHeaders(HeaderList target)
		{
			foreach (Header header in Headers.List)
			{
				if (HeaderCollection.IsNamed(header, TransferEncodingField))
					continue;

				string value = header.Value ?? "";
				MimeKit.Header field = new MimeKit.Header(header.Name, "");
				if (IsAscii(value))
					field.SetRawValue(Encoding.ASCII.GetBytes(" " + value + "\r\n"));
				else
					field.Value = value;
				target.Add(field);
			}
		}

		private static bool IsAscii(string value)
		{
			foreach (char c in value)
			{
				if (c > 126 || (c < 32 && c != '\t' && c != '\r' && c != '\n'))
					return false;
			}
			return true;
		}
	}
}
