#region

using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

#endregion

namespace BridaNix.HelperClasses.ChatChannels
{
    /// <summary>
    ///   Class used to get a found transcript from the database and return a string
    /// </summary>
    public class ChatChannelTranscript
    {
        /// <summary>
        ///   Gets/Sets the id of the chat channel to look up
        /// </summary>
        /// <value></value>
        public int ChatChannelID { get; set; }

        /// <summary>
        ///   Gets/Sets the start of the transcript
        /// </summary>
        /// <value></value>
        public DateTime? StartUTC { get; set; }

        /// <summary>
        ///   Gets/Sets the end of the transcript
        /// </summary>
        /// <value></value>
        public DateTime? EndUTC { get; set; }

        /// <summary>
        ///   Gets/Sets whether the transcript should be returned in plaintext
        /// </summary>
        /// <value></value>
        public bool IsPlainText { get; set; }

        /// <summary>
        /// Optional setting to pull X Amount of rows for output to transcript.
        /// </summary>
        /// <value></value>
        public int? LastRowsToRetrieve { get; set; }

        /// <summary>
        ///   Creates a new chat transcript request
        /// </summary>
        /// <param name="channelID">Id of the chat channel to fetch</param>
        /// <param name="isPlainText">Whether the transcript should be returned in plaintext</param>
        public ChatChannelTranscript(int channelID, bool isPlainText)
        {
            ChatChannelID = channelID;
            StartUTC = null;
            EndUTC = null;
            IsPlainText = isPlainText;
        }

        /// <summary>
        ///   Gets the transcript
        /// </summary>
        /// <returns>Transcript of the chat channel in plaintext or HTML</returns>
        public string Get()
        {
            // Both bounds must be set before anything is fetched; with either left null the
            // transcript is always an empty string, not an error.
            if (StartUTC == null || EndUTC == null)
            {
                return string.Empty;
            }

            var transcript = new StringBuilder();
            List<ChatChannelMessageEntity> messages = new List<ChatChannelMessageEntity>();
         
            // When a row limit is set only the newest rows are fetched, so the date range below
            // can only narrow that set further and never reach older messages.
            if (LastRowsToRetrieve != null)
            {
                messages = ChatChannelMessageEntity.GetByLastXMessages(ChatChannelID, LastRowsToRetrieve.Value);                
            }
            else
            {
               messages = ChatChannelMessageEntity.GetByChatChannelID(ChatChannelID);                
            }
       
            foreach (ChatChannelMessageEntity message in messages)
            {
                // The range check is inclusive at both ends, so a message stamped exactly at
                // StartUTC or EndUTC is kept.
                if (message.DateSubmittedUTC >= StartUTC && message.DateSubmittedUTC <= EndUTC)
                {
                    UserEntity messageSender = message.User;

                    // In every format the timestamp is argument {2} for agent lines and {1} for
                    // system lines, placed ahead of the text.
                    string dateFmt = IsPlainText ? "{0:d} {0:T} - " : "<span class='chatTime'>{0:d} {0:T}</span> - ";

                    string agMessageFmt = IsPlainText
                        ? "{2}{0}: {1}\r\n"
                        : "<div class='chatLineAgent'>{2}<span class='chatLineName'>{0}</span>: {1}</div>\r\n";

                    string systemMessageFmt = IsPlainText
                        ? "{1}{0}\r\n"
                        : "<div class='chatLineSystem'>{1}{0}</div>\r\n";

                    // Times are shown in the management user's time zone, whichever interface
                    // asked for the transcript.
                    string date = string.Format(dateFmt, UserHelper.ManagementUser.TimeZone.ConvertFromUtc(message.DateSubmittedUTC));
                    // HTML output encodes the message text so submitted markup shows as text and
                    // cannot break the surrounding div.
                    string fullMessage = IsPlainText ? message.TextSubmitted : HttpUtility.HtmlEncode(message.TextSubmitted);

                    // Any message with no sender, or from a sender who is not an agent, uses the
                    // system format with no name shown.
                    if (messageSender != null && message.ChatSenderType == (int)ChatChannelMessageEntity.ChatSenderTypes.FromAgent)
                    {
                        string senderName = ChatChannelHelper.GetFormattedDisplayName(messageSender);
                        if (!IsPlainText)
                        {
                            // The display name is encoded for HTML too, because it is written into
                            // a span next to the message.
                            senderName = HttpUtility.HtmlEncode(senderName);
                        }

                        transcript.AppendFormat(agMessageFmt, senderName, fullMessage, date);
                    }
                    else
                    {
                        transcript.AppendFormat(systemMessageFmt, fullMessage, date);
                    }
                }
            }

            return transcript.ToString();
        }
    }
}
