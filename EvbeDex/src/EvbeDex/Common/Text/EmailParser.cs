using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;

namespace EvbeDex.Common.Text
{
    /// <summary>
    /// Pulls e-mail addresses and display names out of address lists and free text.
    /// </summary>
    public static class EmailParser
    {
        private const string LocalPart = @"[A-Za-z0-9_%+-][A-Za-z0-9_%+'-]*(?:\.[A-Za-z0-9_%+'-]+)*";
        private const string Domain = @"(?:[A-Za-z0-9](?:[A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z](?:[A-Za-z0-9-]*[A-Za-z0-9])?";

        private static readonly Regex rxAddress = new Regex(LocalPart + "@" + Domain, RegexOptions.Compiled | RegexOptions.CultureInvariant);
        private static readonly Regex rxWholeAddress = new Regex("^" + LocalPart + "@" + Domain + "$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Whether the text is one well-formed address, bare or with a display name ("Name &lt;a@b.com&gt;").
        /// </summary>
        public static bool IsValidEmail(string text)
        {
            return ParseMailbox(text) != null;
        }

        /// <summary>
        /// Every address that appears anywhere in the text, in order.
        /// </summary>
        public static List<string> GetEmailAddressesWithRegex(string text)
        {
            List<string> addresses = new List<string>();
            if (string.IsNullOrEmpty(text))
                return addresses;

            foreach (Match m in rxAddress.Matches(text))
                addresses.Add(m.Value);
            return addresses;
        }

        /// <summary>
        /// The addresses of an address list ("A &lt;a@b.com&gt;, c@d.com; ..."). An entry that is not a
        /// mailbox gives the addresses that can be found in its text.
        /// </summary>
        public static string[] GetEmailAddresses(string text)
        {
            List<string> addresses = new List<string>();
            foreach (string entry in SplitAddressList(text))
            {
                MailboxAddress mailbox = ParseMailbox(entry);
                if (mailbox != null)
                    addresses.Add(mailbox.Address);
                else
                    addresses.AddRange(GetEmailAddressesWithRegex(entry));
            }
            return addresses.ToArray();
        }

        /// <summary>
        /// The first address of the text, or an empty string when it holds none.
        /// </summary>
        public static string GetEmailAddress(string text)
        {
            string[] addresses = GetEmailAddresses(text);
            return addresses.Length > 0 ? addresses[0] : string.Empty;
        }

        /// <summary>
        /// One entry for each entry of the address list; an entry that is not a well-formed mailbox
        /// gives null.
        /// </summary>
        public static List<EmailAddress> GetEmailAddressesFromString(string text)
        {
            List<EmailAddress> addresses = new List<EmailAddress>();
            foreach (string entry in SplitAddressList(text))
            {
                MailboxAddress mailbox = ParseMailbox(entry);
                addresses.Add(mailbox == null ? null : new EmailAddress(mailbox.Address));
            }
            return addresses;
        }

        /// <summary>
        /// The display name of the first mailbox of the text, or its address when it has no name;
        /// text that holds no mailbox is returned trimmed.
        /// </summary>
        public static string GetEmailFriendlyNameString(string text)
        {
            foreach (string entry in SplitAddressList(text))
            {
                MailboxAddress mailbox = ParseMailbox(entry);
                if (mailbox != null)
                    return string.IsNullOrEmpty(mailbox.Name) ? mailbox.Address : mailbox.Name;
            }
            return (text ?? string.Empty).Trim();
        }

        /// <summary>
        /// As <see cref="GetEmailFriendlyNameString"/>, for text that may hold RFC 2047 encoded-words.
        /// </summary>
        public static string GetEmailFriendlyNameEncoded(string text)
        {
            return GetEmailFriendlyNameString(Encoder.DecodeHeaderString(text));
        }

        private static MailboxAddress ParseMailbox(string text)
        {
            MailboxAddress mailbox;
            if (string.IsNullOrEmpty(text) || !MailboxAddress.TryParse(text.Trim(), out mailbox))
                return null;
            return rxWholeAddress.IsMatch(mailbox.Address ?? "") ? mailbox : null;
        }

        /// <summary>
        /// Splits an address list at the commas and semicolons that stand outside quotes, angle
        /// brackets and comments. Empty entries are dropped.
        /// </summary>
        private static List<string> SplitAddressList(string text)
        {
            List<string> entries = new List<string>();
            if (string.IsNullOrEmpty(text))
                return entries;

            StringBuilder current = new StringBuilder();
            bool quoted = false;
            int angle = 0, comment = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted && c == '\\' && i + 1 < text.Length)
                {
                    current.Append(c).Append(text[++i]);
                    continue;
                }

                if (c == '"' && comment == 0)
                    quoted = !quoted;
                else if (!quoted)
                {
                    if (c == '<') angle++;
                    else if (c == '>' && angle > 0) angle--;
                    else if (c == '(') comment++;
                    else if (c == ')' && comment > 0) comment--;
                    else if ((c == ',' || c == ';') && angle == 0 && comment == 0)
                    {
                        AddEntry(entries, current);
                        continue;
                    }
                }
                current.Append(c);
            }
            AddEntry(entries, current);
            return entries;
        }

        private static void AddEntry(List<string> entries, StringBuilder current)
        {
            string entry = current.ToString().Trim();
            if (entry.Length > 0)
                entries.Add(entry);
            current.Length = 0;
        }
    }
}
