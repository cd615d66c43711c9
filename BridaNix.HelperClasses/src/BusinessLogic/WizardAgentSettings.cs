/*
 * Holds one agent's settings as plain serializable fields: display name, username, password, role
 * flags and department membership. The three department flags and the who's-online flag start
 * true. Instances sort by Username.
 */
using System;

using System.Data.Common;
using System.Data.SqlClient;

using System.Net.Mail;
using System.Web.Hosting;
using System.Xml.Serialization;

using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Utilities;

using EvbeDex.Common.Logging;

namespace BridaNix.HelperClasses.BusinessLogic
{
    [Serializable]
    public class WizardAgentSettings : IComparable<WizardAgentSettings>
    {
        public bool IsManager;

        /// <summary>
        /// Sorting uses string.CompareTo on Username, which is culture-sensitive; a null other or a
        /// null Username on this instance throws NullReferenceException.
        /// </summary>
        public int CompareTo(WizardAgentSettings other) {
            return this.Username.CompareTo(other.Username);
        }

        public string DisplayName = "";
        public bool InBillingDepartment = true;
        public bool InSalesDepartment = true;
        public bool InSupportDepartment = true;
        public bool IsAgent;
        public bool IsSysAdmin;
        public bool IsWhosOnlineEnabled = true;
        public string Password = "";
        public string Username = "";
    }
}
