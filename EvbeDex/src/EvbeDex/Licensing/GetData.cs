// STAND-IN for the client of the maker's licence server's reminder service, which cannot be had
// here. It never reaches any server: every request comes back unsuccessful with no reminders.
using System.Collections.Generic;

namespace EvbeDex.Licensing
{
    public class GetData
    {
        /// <summary>A notice the licence server has for this installation.</summary>
        public class GetDataReminder
        {
            public string ReminderID;
            public string subject;
            public string body;
        }

        public class GetDataResult
        {
            public bool IsSuccessful;
            public List<GetDataReminder> Reminders = new List<GetDataReminder>();
        }

        public static GetDataResult GetTrackData(string url, string licenseKey, string machineName, string version, bool option)
        {
            return new GetDataResult { IsSuccessful = false };
        }
    }
}
