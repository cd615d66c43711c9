using System.Collections.Generic;
using System.Text;
using EvbeDex.SmarterMail.Mime;

namespace BridaNix.HelperClasses.Email
{
    #region class PopUserData
    //VBConversions Note: Used in place of ADNS record pulls - used to pass the user prefs around -
    //to prevent pulling from the database over and over again.  
    /// <summary>
    /// Class for holding email process data
    /// </summary>
    public class PopUserData
    {
        /// <summary>
        /// The assigned ticket number
        /// </summary>
        public string assignedTicketNumber;
        /// <summary>
        /// The department the ticket is assigned to
        /// </summary>
        public BridaNix.Data.DepartmentEntity dept;
        /// <summary>
        /// Duplicate email checker
        /// </summary>
        public DuplicateEmailChecker dup;
        /// <summary>
        /// Holds email forwarding
        /// </summary>
        public Dictionary<string, Data.UserEntity> htForwarding;
        /// <summary>
        /// Holds the email processing logs
        /// </summary>
        public StringBuilder sb;
    }
    #endregion
}
