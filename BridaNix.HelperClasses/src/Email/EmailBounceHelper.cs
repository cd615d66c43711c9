/*
 * Finds the tickets that a bounced or delivery-status email refers to, then filters them down to
 * live, distinct tickets. LocateTicketsFromBounce tries one lookup after another and stops once
 * any of them finds a ticket. It tries the custom ticket-number header, then ticket numbers in the
 * subject and then in the body. Next it tries Message-IDs quoted in the body, and last of all it
 * tries recipient addresses. Address lookups go through GetTicketsByEmail, which appends to the
 * shared result list and skips the system's own agent and outgoing addresses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using EvbeDex.Common.Text;
using EvbeDex.SmarterMail.Mime;


namespace BridaNix.HelperClasses.Email
{
    public class EmailBounceHelper
    {
        /// <summary>
        /// Captures what sits inside the angle brackets, e.g. "Message-ID: &lt;abc@host&gt;" yields
        /// "abc@host"; IgnoreCase also accepts "Message-Id".
        /// </summary>
        private static readonly Regex rxMessageID = new Regex(@"Message-ID:\s*<(?<mid>[^>]+)>", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
        /// <summary>
        /// Without Singleline, ".*" stops at the end of the line, so "eml" is the rest of one "To:"
        /// line, which may still hold a display name or several addresses.
        /// </summary>
        private static readonly Regex rxTo = new Regex(@"To:\s*(?<eml>.*)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        public static List<Data.TicketEntity> LocateTicketsFromBounce(MimePart msg, PopUserData userdata, StringBuilder sbText)
        {
            MatchCollection mc;
            List<Data.TicketEntity> tickets = new List<Data.TicketEntity>();

            // The ticket-number header is the most direct clue, so it is checked first; an empty
            // value is skipped.
            MimeHeaderField header = msg.Header["x-st-ticketnumber"];
            if (header != null && !string.IsNullOrEmpty(header.Value))
            {
                Data.TicketEntity ent = Data.TicketEntity.GetByTicketNumber(header.Value);
                if (ent != null)
                    tickets.Add(ent);
            }

            if (tickets.Count == 0)
            {
                header = msg.Header["Subject"];
                if (header != null)
                {
                    // DecodedValue is used so that an encoded subject is matched as plain text;
                    // each match is looked up, so one subject can yield several tickets.
                    mc = Data.TicketEntity.rexTicketNumber.Matches(header.DecodedValue);
                    foreach (Match ma in mc)
                    {
                        Group gp = ma.Groups["ticketnumber"];
                        if ((gp != null) && (gp.Value.Length > 0))
                        {
                            Data.TicketEntity ent = Data.TicketEntity.GetByTicketNumber(gp.Value);
                            if (ent != null)
                                tickets.Add(ent);
                        }
                    }
                }
            }

            if (tickets.Count == 0)
            {
                mc = Data.TicketEntity.rexTicketNumber.Matches(sbText.ToString());
                foreach (Match ma in mc)
                {
                    Group gp = ma.Groups["ticketnumber"];
                    if ((gp != null) && (gp.Value.Length > 0))
                    {
                        Data.TicketEntity ent = Data.TicketEntity.GetByTicketNumber(gp.Value);
                        if (ent != null)
                            tickets.Add(ent);
                    }
                }
            }

            if (tickets.Count == 0)
            {
                // One Message-ID can map to several stored ticket messages, each resolving to its
                // ticket, so the same ticket may be added more than once here; the final loop
                // removes the repeats.
                mc = rxMessageID.Matches(sbText.ToString());
                foreach (Match ma in mc)
                {
                    Group gp = ma.Groups["mid"];
                    if ((gp != null) && (gp.Value.Length > 0))
                    {
                        string mid = gp.Value;
                        List<Data.TicketMessageEntity> ents = Data.TicketMessageEntity.GetBySmtpMessageGuid(mid);
                        if (ents != null)
                        {
                            foreach (Data.TicketMessageEntity ent in ents)
                            {
                                Data.TicketEntity mye = Data.TicketEntity.Get(ent.TicketID);
                                if (mye != null)
                                    tickets.Add(mye);
                            }
                        }
                    }
                }
            }

            #region find the addressee
            bool reducedSearch = false;

            {
                // find every smtp account we serve
                Dictionary<string, bool> disallowedEmails = new Dictionary<string, bool>();

                // The excluded addresses are only gathered when no ticket was found directly, and
                // they are lower-cased so that GetTicketsByEmail compares them without regard to
                // case. Agent and outgoing account addresses are excluded so that the system's own
                // addresses never select tickets by sender.
                if (tickets.Count == 0)
                {
                    foreach (Data.UserEntity ue in Data.Caching.UserCache.GetAllAgents())
                    {
                        disallowedEmails[ue.Email.ToLowerInvariant()] = true;
                    }

                    foreach (Data.SmtpAccountEntity se in Data.SmtpAccountEntity.GetAll())
                    {
                        disallowedEmails[se.FromAddress.ToLowerInvariant()] = true;
                    }

                    // No ticket was identified directly, so limit the search to 2 days
                    // This is to prevent frozen tickets being reopened if a delivery status notice is received a long time after
                    // the send attempt
                    reducedSearch = true;
                }

                if (tickets.Count == 0)
                {
                    header = msg.Header["Original-Recipient"];
                    if (header != null)
                    {
                        if (!string.IsNullOrEmpty(header.Value))
                        {
                            GetTicketsByEmail(tickets, header.Value, disallowedEmails);
                        }
                    }
                }

                if (tickets.Count == 0)
                {
                    mc = rxTo.Matches(sbText.ToString());

                    foreach (Match ma in mc)
                    {
                        Group gp = ma.Groups["eml"];
                        if ((gp != null) && (gp.Value.Length > 0))
                        {
                            GetTicketsByEmail(tickets, gp.Value, disallowedEmails);
                        }
                    }
                }

                // Every address found anywhere in the body is tried, minus the excluded ones.
                if (tickets.Count == 0)
                {
                    // last resort
                    foreach (string s in EmailParser.GetEmailAddressesWithRegex(sbText.ToString()))
                    {
                        GetTicketsByEmail(tickets, s, disallowedEmails);
                    }
                }
            }
            #endregion

            #region verify the ticket is active
            {
                List<int> tendered = new List<int>();
                List<Data.TicketEntity> endtickets = new List<Data.TicketEntity>();

                // Keeps only non-deleted tickets, each TicketID once, in first-seen order. When
                // reducedSearch is set, a ticket idle since three days ago is dropped, while one
                // idle since yesterday is kept.
                foreach (Data.TicketEntity te in tickets)
                {
                    if (
                        !te.IsDeleted &&
                        !tendered.Contains(te.TicketID)
                        )
                    {
                        if(reducedSearch)
                        {
                            // Ignore any tickets that have been frozen for too long
                            if (te.IdleStartTimeUTC < DateTime.UtcNow.AddDays(-2))
                                continue;
                        }
                        endtickets.Add(te);
                        tendered.Add(te.TicketID);
                    }
                }
                return endtickets;
            }
            #endregion
        }
        /// <summary>
        /// Adds every ticket sent from a non-excluded address in content whose idle start falls
        /// within two days of DateTimeProxy.UtcNow. Appending to the caller's collection is what
        /// lets the caller's Count checks see the results.
        /// </summary>
        private static void GetTicketsByEmail(ICollection<Data.TicketEntity> tickets, string content, IDictionary<string, bool> disallowedEmails)
        {
            foreach (var email in EmailParser.GetEmailAddressesWithRegex(content))
            {
                if (!disallowedEmails.ContainsKey(email.ToLowerInvariant()))
                {
                    foreach (var ticket in Data.TicketEntity.GetByFromEmail(email))
                    {
                        if (ticket.IdleStartTimeUTC >= Data.Utilities.DateTimeProxy.UtcNow.AddDays(-2))
                            tickets.Add(ticket);
                    }
                }
            }
        }
    }
}
