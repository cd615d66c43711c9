/*
 * Looks up an email template row by its display name and, when no row exists, builds one of eight
 * built-in templates from that name and tries to store it. Get calls the private GetByDisplayName
 * query first, and only a null result leads to the switch on the lowercased name, so a stored row
 * is always returned in preference to the defaults. Each default carries a fixed EmailTemplateID
 * from 1 to 8 and HTML text with bracketed placeholder tokens. A failed save is ignored and the
 * unsaved object is still returned.
 */
using System;
using System.Data.SqlClient;
using BridaNix.Data.SpecialQueries;

namespace BridaNix.Data
{
    /// <summary>
    /// Class which represents an email template in storage layer
    /// </summary>
    [Serializable]
    public class EmailTemplateEntity : EmailTemplateEntityBase
    {
        #region Public Methods
        /// <summary>
        /// Gets an EmailTemplateEntity by Display Name.
        /// </summary>
        /// <param name="DisplayName_in">The Display Name</param>
        /// <returns>An EmailTemplateEntity</returns>
        private static EmailTemplateEntity GetByDisplayName(string DisplayName_in)
        {
            //Construct a raw select query
            string Query = "select * from " + TableName + " where DisplayName = @dn";
            // The display name is passed as the @dn parameter rather than concatenated into the
            // SQL; Get treats a null result as no stored row, which is what triggers building a
            // default.
            return (EmailTemplateEntity)GetItemFromQuery(Query, new SqlParameter[] { new SqlParameter("@dn", DisplayName_in) });
        }
        /// <summary>
        /// Gets an EmailTemplateEntity by Display Name. Creates one if it doesn't exist.
        /// </summary>
        /// <param name="DisplayName_in">The Display Name</param>
        /// <returns>An EmailTemplateEntity</returns>
        public static EmailTemplateEntity Get(string DisplayName_in)
        {
            // The database is checked first, so an edited stored template is returned unchanged
            // and the hard-coded text below applies only to names that have no row yet.
            var toRet = GetByDisplayName(DisplayName_in);
            if (toRet == null)
            {
                // Invariant lowercasing makes the built-in match case-insensitive: "GETTICKETS"
                // and "gettickets" both reach the first case, and the created entity gets the
                // canonical DisplayName "GetTickets" rather than the caller's spelling.
                switch (DisplayName_in.ToLowerInvariant())
                {
                    case "gettickets":
                        // IsHtml is true because the body uses <br> tags; the explicit
                        // EmailTemplateID pins this default to 1, and each later case takes the
                        // next number, up to 8.
                        toRet = new EmailTemplateEntity
                        {
                            DisplayName = "GetTickets",
                            IsHtml = true,
                            Subject = "All Tickets",
                            Body =
                                "As requested, here is a list of all tickets you have submitted.  You may click on a ticket to get more information about it.<br><br>[%TicketList%]",
                            EmailTemplateID = 1
                        };
                        break;
                    case "autoclose":
                        toRet = new EmailTemplateEntity
                        {
                            DisplayName = "AutoClose",
                            IsHtml = true,
                            Subject = "[%TicketNumber%] Your ticket has been closed",
                            Body =
                                "Your ticket \"[%Subject%]\" (number [%TicketNumber%]) has been closed.  However, if you reply to this message with the ticket number in the subject (including the brackets), it will reopen the issue.<br><br>This is just a notification.  No action is required on your part.",
                            EmailTemplateID = 2
                        };
                        break;
                    case "noemailsubmissions":
                        toRet = new EmailTemplateEntity
                        {
                            DisplayName = "NoEmailSubmissions",
                            IsHtml = true,
                            Subject = "re: [%SUBJECT%]",
                            Body =
                                "The email you recently sent with the subject \"[%SUBJECT%]\" could not be processed.  The email address to which you emailed the issue does not accept email that does not correspond to an existing ticket.",
                            EmailTemplateID = 3
                        };
                        break;
                    case "messagerejectedpermaclosed":
                        toRet = new EmailTemplateEntity
                        {
                            DisplayName = "MessageRejectedPermaClosed",
                            IsHtml = true,
                            Subject = "re: [%SUBJECT%]",
                            Body =
                                "The email you recently sent with the subject \"[%SUBJECT%]\" could not be processed.  The ticket referenced by the response has already been closed and locked.  A new ticket is required.",
                            EmailTemplateID = 4
                        };
                        break;
                    case "customeremailverification":
                        toRet = new EmailTemplateEntity
                        {
                            DisplayName = "CustomerEmailVerification",
                            IsHtml = true,
                            Subject = "Email Address Verification",
                            Body =
                                "A new account with a username of [%USERNAME%] was added to the customer service site on [%DATE%] at [%TIME%].  In order to verify the email address that was assigned to this account, please navigate your browser to the link below.  This will verify your email account with us and allow you to start working with the system.<br><br>[%LINK%] <br><br>If you choose to manually paste this link into your browser, please ensure that you paste the entire URL to ensure correct verification.",
                            EmailTemplateID = 5
                        };
                        break;
                    case "forgotlogin":
                        toRet = new EmailTemplateEntity
                        {
                            DisplayName = "ForgotLogin",
                            IsHtml = true,
                            Subject = "[%COMPANY%] Login Information",
                            Body =
                                "As requested, here is your login information for [%SITEURL%].<br><br>Username: [%USERNAME%]<br>Password: [%PASSWORD%]",
                            EmailTemplateID = 6
                        };
                        break;
                    case "closedandlocked":
                        toRet = new EmailTemplateEntity
                        {
                            DisplayName = "ClosedAndLocked",
                            IsHtml = true,
                            Subject = "re: [%SUBJECT%]",
                            Body =
                                "The email you recently sent with the subject \"[%SUBJECT%]\" could not be processed.  The ticket to which you replied is classified as closed and cannot be reopened.  Please start a new ticket.",
                            EmailTemplateID = 7
                        };
                        break;
                    // The outer pair of brackets in this subject is literal text around the
                    // [%TicketNumber%] token, unlike the AutoClose subject, which uses the token
                    // without extra brackets.
                    case "offersurveyafterticket":
                        toRet = new EmailTemplateEntity
                        {
                            DisplayName = "OfferSurveyAfterTicket",
                            IsHtml = true,
                            Subject = "[[%TicketNumber%]] Please take a moment to answer a brief survey",
                            Body =
                                "We would like your feedback on our recent communication. Please take a moment to view the survey that is available at the URL below.<br /> [%SurveyUrl%]",
                            EmailTemplateID = 8
                        };
                        break;
                }
                // A name that matches no case leaves toRet null, so Save throws here and the empty
                // catch turns that into a null return; for a matched name, any exception from Save
                // is swallowed too and the unsaved entity is returned.
                try
                {
                    toRet.Save();
                }
                catch
                {
                }
            }
            // Result is the stored row, a newly built default whether or not it was saved, or null
            // for an unrecognised name.
            return toRet;
        }
        #endregion
    }
}
