// STAND-IN for the client of the maker's licence server's usage report, which cannot be had
// here. It never reaches any server and refuses every report.
using System;

namespace EvbeDex.Licensing
{
    public class DailyStats
    {
        public static void SendTrackData(string url, int departmentCount, int groupCount, int agentCount, string licenseKey,
            string machineName, string serverName, string databaseName, string tablePrefix, string version, string activationKey)
        {
            throw new InvalidOperationException("The licence server refused the request.");
        }
    }
}
