using System.Collections.Specialized;
using System.IO;
using MimeKit;

namespace EvbeDex.SmarterMail.Mime
{
    /// <summary>
    /// Reads only the top-level header of a message file.
    /// </summary>
    public class MimeReader
    {
        public MimeReader(string filePath)
        {
            Header = new NameValueCollection();
            using (FileStream stream = File.OpenRead(filePath))
            {
                HeaderList headers = new MimeKit.MimeParser(stream, MimeFormat.Entity).ParseHeaders();
                foreach (MimeKit.Header h in headers)
                {
                    // The first field of a name wins.
                    if (Header[h.Field] == null)
                        Header[h.Field] = new MimeHeaderField(h.Field, h.RawValue).Value;
                }
            }
        }

        /// <summary>Header values by field name (case does not matter); null for a missing field.</summary>
        public NameValueCollection Header { get; private set; }
    }
}
