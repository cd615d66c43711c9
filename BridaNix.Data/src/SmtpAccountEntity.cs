/*
 * Keeps the SMTP login password encrypted in LoginPasswordEncrypted with a fresh random salt for
 * each value. It still returns an older plain LoginPassword when no encrypted value exists.
 */
using System;
using System.Web;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;
using EvbeDex.Common;


namespace BridaNix.Data
{
	[Serializable()]
    public class SmtpAccountEntity : Data.SmtpAccountEntityBase
    {
        const string PASS_ENC = "PASSWORD-ENCRYPTION-KEY-PLACEHOLDER";
        /// <summary>
        /// Declared obsolete as an error, so any code that uses LoginPassword through this type
        /// fails to compile and must use Password instead.
        /// </summary>
        [Obsolete("Use Password field instead", true)]
        public new string LoginPassword 
        {
            get { return base.LoginPassword; }
            set { base.LoginPassword = value; }
        }

        public string Password
        {
            get
            {
                if (LoginPasswordEncrypted.HasValue())
                    return CryptographyHelper.DecodeFromBase64(0, PASS_ENC + LoginPasswordSalt, LoginPasswordEncrypted);
                else if (base.LoginPassword.HasValue())
                    return base.LoginPassword;
                return string.Empty;
            }
            set
            {
                // Each assignment draws a new 16-character alphanumeric salt and blanks the plain
                // column, so only the encrypted form is kept.
                LoginPasswordSalt = TextHelper.GetRandomString(TextHelper.RandomStringTypes.AlphaNumeric, 16);
                LoginPasswordEncrypted = CryptographyHelper.EncodeToBase64(0, PASS_ENC + LoginPasswordSalt, value);
                base.LoginPassword = string.Empty;
            }
        }
    }//end class
    
    
}//end namespace
