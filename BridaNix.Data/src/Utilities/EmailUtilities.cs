namespace BridaNix.Data.Utilities
{
    /// <summary>
    /// Utility methods which manage email in the customer service portal
    /// </summary>
    public class EmailUtilities
    {
        #region Utility Methods
        /// <summary>
        /// Cleans a friendly email address &lt;test@test.com&gt; is to become test@test.com
        /// </summary>
        /// <param name="email">The email address to clean</param>
        /// <returns>test@test.com</returns>
        public static string CleanEmailAddress(string email)
        {
            // Trim email and remove out < > symbols before and after email address
            email = email.Trim();
            // The Length check leaves a bare "<>" unchanged. Brackets are stripped only when they
            // are the outermost characters, so "Name <a@b>" keeps them.
            if (email.StartsWith("<") && email.EndsWith(">") && email.Length > 2)
            {
                email = email.Substring(1, email.Length - 2);
            }

	        // Decoding runs after the brackets are stripped, so brackets that appear only after
	        // decoding stay in the result.
	        email = EvbeDex.Common.Text.Encoder.DecodeHeaderString(email);
            return email;
        }
        #endregion
    }
}
