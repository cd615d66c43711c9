using System.Collections.Generic;
using System.IO;
using MimeKit;
using MimeKit.Tnef;

namespace EvbeDex.Common.TNEF
{
    /// <summary>
    /// The attachments carried inside a TNEF stream (winmail.dat, application/ms-tnef).
    /// </summary>
    public class TnefFile
    {
        private readonly List<TnefAttachment> attachments = new List<TnefAttachment>();

        public List<TnefAttachment> Attachments
        {
            get { return attachments; }
        }

        /// <summary>
        /// Reads the decoded bytes of a winmail.dat part and extracts its attachments. The message
        /// body that TNEF also carries is not an attachment and is left out.
        /// </summary>
        public static TnefFile ParseFromWinmailData(byte[] data)
        {
            TnefFile file = new TnefFile();
            TnefPart tnef = new TnefPart { Content = new MimeContent(new MemoryStream(data)) };
            foreach (MimeEntity entity in tnef.ExtractAttachments())
            {
                MimeKit.MimePart part = entity as MimeKit.MimePart;
                if (part == null || !part.IsAttachment || part.Content == null)
                    continue;

                using (MemoryStream decoded = new MemoryStream())
                {
                    part.Content.DecodeTo(decoded);
                    file.attachments.Add(new TnefAttachment(decoded.ToArray(), part.FileName));
                }
            }
            return file;
        }
    }
}
