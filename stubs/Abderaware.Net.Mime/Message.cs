// Stand-in for the Abderaware MIME library (Abderaware.Net.Mime), which no registry serves; the MIME
// work hands on to MimeKit. Written from its callers: an outgoing message that is built field by field
// and written to a spool file as an RFC 5322/MIME message.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MimeKit;
using MimeKit.Utils;

namespace Abderaware.Net.Mime
{
	public class Message : Part, IDisposable
	{
		private readonly List<MimePart> attachments = new List<MimePart>();

		public Message(string type, string subtype)
			: base(type, subtype)
		{
		}

		/// <summary>The body parts of a multipart message.</summary>
		public List<Part> Parts { get; } = new List<Part>();

		// The header values below are header text: RFC 2047 encoded-words in them are decoded, and
		// they are written out again encoded by MimeKit where they need it. Address fields take a
		// comma-separated list; a blank one is left out.
		public string Subject { get; set; }

		public string From { get; set; }

		public string ReplyTo { get; set; }

		public string To { get; set; }

		public string CC { get; set; }

		public string BCC { get; set; }

		/// <summary>The Date field, as made by Rfc822DateTime.ToString.</summary>
		public string Date { get; set; }

		/// <summary>
		/// Attaches the file at <paramref name="path"/> under <paramref name="name"/> (base64, its type
		/// from the name's extension). The file stays open until the message is disposed.
		/// </summary>
		public void AttachFile(string path, string name)
		{
			MimePart attachment = new MimePart(MimeTypes.GetMimeType(name))
			{
				Content = new MimeContent(File.OpenRead(path)),
				ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
				ContentTransferEncoding = ContentEncoding.Base64,
				FileName = name
			};
			attachments.Add(attachment);
		}

		/// <summary>
		/// Writes the message, with CRLF line ends. Attachments follow the body in a multipart/mixed
		/// message: the message's own when it is one, else one around the body.
		/// </summary>
		public void WriteToFile(string path)
		{
			MimeMessage message = new MimeMessage(new List<MimeKit.Header>());
			if (!string.IsNullOrWhiteSpace(Date))
				message.Headers.Add(HeaderId.Date, Date);
			if (Subject != null)
				message.Subject = Decode(Subject);
			AddAddresses(message.From, From);
			AddAddresses(message.ReplyTo, ReplyTo);
			AddAddresses(message.To, To);
			AddAddresses(message.Cc, CC);
			AddAddresses(message.Bcc, BCC);
			CopyHeaders(message.Headers);

			MimeEntity body = ToMimeEntity();
			if (attachments.Count > 0)
			{
				Multipart mixed = body as Multipart;
				if (mixed == null || !mixed.ContentType.IsMimeType("multipart", "mixed"))
					mixed = new Multipart("mixed") { body };
				foreach (MimePart attachment in attachments)
					mixed.Add(attachment);
				body = mixed;
			}
			message.Body = body;

			FormatOptions options = FormatOptions.Default.Clone();
			options.NewLineFormat = NewLineFormat.Dos;
			message.WriteTo(options, path);
		}

		public void Dispose()
		{
			foreach (MimePart attachment in attachments)
				attachment.Content.Stream.Dispose();
			attachments.Clear();
		}

		/// <summary>The body: the parts in a multipart of this subtype, or this message's own part.</summary>
		internal override MimeEntity ToMimeEntity()
		{
			if (!string.Equals(ContentType, "multipart", StringComparison.OrdinalIgnoreCase))
				return ToMimePart();

			Multipart multipart = new Multipart(ContentSubtype);
			foreach (KeyValuePair<string, string> parameter in ContentSubtypeParameters)
				multipart.ContentType.Parameters[parameter.Key] = parameter.Value;
			foreach (Part part in Parts)
				multipart.Add(part.ToMimeEntity());
			return multipart;
		}

		private static void AddAddresses(InternetAddressList list, string value)
		{
			if (!string.IsNullOrWhiteSpace(value))
				list.AddRange(InternetAddressList.Parse(Unfold(value)));
		}

		private static string Decode(string value)
		{
			return Rfc2047.DecodeText(Encoding.UTF8.GetBytes(Unfold(value)));
		}

		private static string Unfold(string value)
		{
			return value.Replace("\r", "").Replace("\n", "");
		}
	}
}
