using System;
using System.Collections.Generic;

namespace EvbeDex.SmarterMail.Mime
{
    /// <summary>
    /// The header fields of a MIME part, in the order they stand.
    /// </summary>
    public class MimeHeader
    {
        private readonly List<MimeHeaderField> fields = new List<MimeHeaderField>();

        internal MimeHeader(MimeKit.HeaderList headers)
        {
            foreach (MimeKit.Header header in headers)
                fields.Add(new MimeHeaderField(header.Field, header.RawValue));
        }

        public List<MimeHeaderField> Fields
        {
            get { return fields; }
        }

        /// <summary>The first field of that name (case does not matter), or null.</summary>
        public MimeHeaderField this[string name]
        {
            get { return fields.Find(f => f.Name.Equals(name, StringComparison.OrdinalIgnoreCase)); }
        }
    }
}
