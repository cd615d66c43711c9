using EvbeDex.Common;
using EvbeDex.Common.Logging;

namespace BridaNix.HelperClasses.Email
{
    /// <summary>
    /// Virtual pool of delivery attempts
    /// </summary>
    public class SmtpDeliverySessionPool
    {
        /// <summary>
        /// Remembers where the last search stopped, so slots are visited round-robin rather than
        /// always from the first one.
        /// </summary>
        private int poolIndex = 0;
        private SmtpSession[] deliverySessionPool;

        /// <summary>
        /// Constructor
        /// </summary>
        public SmtpDeliverySessionPool()
        {
            InitializePool(10);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="poolSize">Size of the deliver pool</param>
        public SmtpDeliverySessionPool(int poolSize)
        {
            InitializePool(poolSize);
        }

        private void InitializePool(int poolSize)
        {
            deliverySessionPool = new SmtpSession[poolSize];
        }

        /// <summary>
        /// Add a new "file" for processing/delivery
        /// </summary>
        /// <param name="filePath">Path to given file</param>
        /// <param name="deliverySession">New delivery session to use or existing delivery session to use</param>
        /// <returns>True if delivery was assigned however existing delivery was to be used</returns>
        public bool RequestMessageDelivery(string filePath, out SmtpSession deliverySession)
        {
            deliverySession = null;
            // Visits each slot exactly once per call, starting after the last one used.
            for (int i = deliverySessionPool.Length; i > 0; i--)
            {
                if (++poolIndex >= deliverySessionPool.Length) poolIndex = 0;

                SmtpSession currSmtpSession = deliverySessionPool[poolIndex];

                if (currSmtpSession == null || currSmtpSession.IsFinished)
                {
                    deliverySession_logEvent("Starting " + filePath + " delivery");

                    // A finished session is replaced, never reused, and its handlers are attached
                    // before Start so early log lines are not lost.
                    deliverySessionPool[poolIndex] = new SmtpSession(filePath);
                    deliverySession = deliverySessionPool[poolIndex];
                    deliverySession.logException += deliverySession_logEvent;
                    deliverySession.logComment += deliverySession_logComment;
                    deliverySession.Start();
                    return true;
                }
            }
            return false;
        }

        private void deliverySession_logEvent(string logLine)
        {
            MailHelper.SmtpDeliveryLogger.Add(logLine, LogLevels.Event);
        }

        private void deliverySession_logComment(string logLine)
        {
            MailHelper.SmtpDeliveryLogger.Add(logLine, LogLevels.TransactionalDebug);
        }
    }
}
