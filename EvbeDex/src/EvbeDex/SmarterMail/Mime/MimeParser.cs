using System.Collections.Generic;
using System.IO;
using MimeKit;

namespace EvbeDex.SmarterMail.Mime
{
    /// <summary>
    /// Parses a message file into a tree of <see cref="MimePart"/>s. Only the structure, headers and
    /// file offsets are kept; part contents are read from the file when asked for
    /// (<see cref="MimePart.ReadPartData"/>).
    /// </summary>
    public class MimeParser
    {
        private readonly string fileName;

        public MimeParser(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// The message as a part tree; null for an empty file. Throws <see cref="System.FormatException"/>
        /// when the file is not a MIME message.
        /// </summary>
        public MimePart Parse()
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                if (stream.Length == 0)
                    return null;

                Dictionary<MimeEntity, long> begins = new Dictionary<MimeEntity, long>();
                Dictionary<MimeEntity, MimeEntityEndEventArgs> ends = new Dictionary<MimeEntity, MimeEntityEndEventArgs>();

                // Persistent parsing leaves the contents in the file instead of copying them.
                MimeKit.MimeParser parser = new MimeKit.MimeParser(stream, MimeFormat.Entity, true);
                parser.MimeEntityBegin += (s, e) => begins[e.Entity] = e.BeginOffset;
                parser.MimeEntityEnd += (s, e) => ends[e.Entity] = e;
                MimeEntity root = parser.ParseEntity();

                return Build(root, begins, ends);
            }
        }

        private static MimePart Build(MimeEntity entity, Dictionary<MimeEntity, long> begins, Dictionary<MimeEntity, MimeEntityEndEventArgs> ends)
        {
            List<MimePart> children = new List<MimePart>();
            Multipart multipart = entity as Multipart;
            if (multipart != null)
            {
                foreach (MimeEntity child in multipart)
                    children.Add(Build(child, begins, ends));
            }

            MimeEntityEndEventArgs end = ends[entity];
            return new MimePart(entity, end.EndOffset - begins[entity], end.HeadersEndOffset, end.EndOffset, children);
        }
    }
}
