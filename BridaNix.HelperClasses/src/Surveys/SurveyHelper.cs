using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Utilities;

using EvbeDex.Common.Logging;

using BridaNix.Data.SpecialQueries;

using BridaNix.HelperClasses.Email;

using EvbeDex.Data;

namespace BridaNix.HelperClasses.Surveys
{
    public class SurveyHelper
    {
        /// <summary>
        /// This function determines if a chat has post chat actions associated with it that can be completed by the customer - survey and/or notification
        /// </summary>
        /// <param name="chat">Chat to check</param>
        /// <returns>True if the chat has either an email notification setup, or a survey setup, otherwise false</returns>
        public static bool HasPostChatActions(ChatEntity chat)
        {
            // Without the cache-lookup check, a department missing from the cache would throw on
            // the next line.
            if (chat == null) return false;
            DepartmentEntity dept = BridaNix.Data.Caching.DepartmentCache.Get(chat.DepartmentID);
            if (dept == null) return false;
            int surveyDefId = dept.SurveyDefinitionIDAfterChat;

            // Survey?
            if (surveyDefId > 0) return true;

            // Email notification?
            if (string.IsNullOrEmpty(chat.CustomerEmailAddress)) return false;
            // Email also needs an SMTP account and a non-empty sender address built from it.
            if (dept.SmtpAccountID == 0) return false;
            SmtpAccountEntity smtp = SmtpAccountEntity.Get(dept.SmtpAccountID);
            if (smtp == null) return false;
            string fromAddress = StringUtilities.ToFriendlyEmail(smtp.FromAddress, smtp.FromFriendlyName);
            if (string.IsNullOrEmpty(fromAddress)) return false;
            return true;
        }
    }
}
