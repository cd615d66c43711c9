/*
 * Holds one spooled mail file's path with its delivery-attempt count, next retry time and SMTP
 * session, keyed by the lowercased path.
 */
using System;

namespace BridaNix.HelperClasses.Email
{
    public class SpoolMessage
    {
        public string filePath = "";
        public int deliveryAttempts;
        public DateTime nextRetryTime = DateTime.MinValue;
        public SmtpSession deliverySession;

        public SpoolMessage(string filePath)
        {
            this.filePath = filePath;
        }

        public string GetHashKey()
        {
            return filePath.ToLowerInvariant();
        }
    }
}
