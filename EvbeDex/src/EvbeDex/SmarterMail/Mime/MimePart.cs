using System.Collections.Generic;
using System.IO;
using MimeKit;

namespace EvbeDex.SmarterMail.Mime
{
    /// <summary>
    /// One part of a parsed message: its header, its children (for multiparts) and where its
    /// content stands in the message file. An attached message (message/rfc822) is one part; its
    /// own parts are not opened.
    /// </summary>
    public class MimePart
    {
        private readonly MimeEntity entity;
        private readonly long contentStart;
        private readonly long contentEnd;
        private readonly List<MimePart> children;

        internal MimePart(MimeEntity entity, long size, long contentStart, long contentEnd, List<MimePart> children)
        {
            this.entity = entity;
            this.contentStart = contentStart;
            this.contentEnd = contentEnd;
            this.children = children;
            Size = size;
            Header = new MimeHeader(entity.Headers);
        }

        public MimeHeader Header { get; private set; }

        /// <summary>The length of the part in the file, header included.</summary>
        public long Size { get; private set; }

        /// <summary>The leaf parts under this one (this one itself when it is a leaf), in file order.</summary>
        public List<MimePart> GetLinearPartList()
        {
            List<MimePart> list = new List<MimePart>();
            AddLeaves(list);
            return list;
        }

        /// <summary>A text/plain part of the message body (not an attachment).</summary>
        public bool IsPrimaryPlainTextPart
        {
            get { return IsBodyText("plain"); }
        }

        /// <summary>A text/html part of the message body (not an attachment).</summary>
        public bool IsPrimaryHtmlPart
        {
            get { return IsBodyText("html"); }
        }

        /// <summary>Whether a file name is given (Content-Disposition filename or Content-Type name).</summary>
        public bool HasFilename
        {
            get
            {
                string name = entity.ContentDisposition != null ? entity.ContentDisposition.FileName : null;
                if (string.IsNullOrEmpty(name))
                    name = entity.ContentType.Name;
                return !string.IsNullOrEmpty(name);
            }
        }

        /// <summary>Whether the part has "Content-Disposition: attachment".</summary>
        public bool IsMarkedAsAttachment
        {
            get { return entity.ContentDisposition != null && entity.ContentDisposition.IsAttachment; }
        }

        /// <summary>Whether the content type is one that is an attachment even when unnamed.</summary>
        public bool IsCommonAttachmentType
        {
            get
            {
                string mediaType = entity.ContentType.MediaType.ToLowerInvariant();
                return mediaType == "application" || mediaType == "image" || mediaType == "audio" || mediaType == "video"
                    || entity.ContentType.IsMimeType("message", "rfc822");
            }
        }

        /// <summary>The decoded value of the first header field of that name, or null.</summary>
        public string DecodedHeaderValue(string name)
        {
            MimeHeaderField field = Header[name];
            return field == null ? null : field.DecodedValue;
        }

        /// <summary>
        /// Reads the content of this part from the message file it was parsed from and undoes its
        /// Content-Transfer-Encoding (base64, quoted-printable, uuencode).
        /// </summary>
        public byte[] ReadPartData(string fileName)
        {
            byte[] raw = new byte[contentEnd - contentStart];
            using (FileStream stream = File.OpenRead(fileName))
            {
                stream.Position = contentStart;
                int read = 0;
                while (read < raw.Length)
                {
                    int n = stream.Read(raw, read, raw.Length - read);
                    if (n == 0)
                        throw new EndOfStreamException("The message file is shorter than when it was parsed: " + fileName);
                    read += n;
                }
            }

            MimeKit.MimePart leaf = entity as MimeKit.MimePart;
            ContentEncoding encoding = leaf != null ? leaf.ContentTransferEncoding : ContentEncoding.Default;
            using (MemoryStream decoded = new MemoryStream())
            {
                new MimeContent(new MemoryStream(raw), encoding).DecodeTo(decoded);
                return decoded.ToArray();
            }
        }

        /// <summary>
        /// Turns content bytes into text by the part's charset; without one (or with an unknown
        /// one) UTF-8 is tried first, then ISO-8859-1.
        /// </summary>
        public string DecodeText(byte[] data)
        {
            return TextDecoding.ToText(data, entity.ContentType.Charset);
        }

        private bool IsBodyText(string subtype)
        {
            return children.Count == 0 && entity.ContentType.IsMimeType("text", subtype) && !IsMarkedAsAttachment && !HasFilename;
        }

        private void AddLeaves(List<MimePart> list)
        {
            if (children.Count == 0)
                list.Add(this);
            foreach (MimePart child in children)
                child.AddLeaves(list);
        }
    }
}
