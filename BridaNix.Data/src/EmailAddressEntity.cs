using System;
using System.Data.SqlClient;
using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
    /// <summary>
    /// Class which represents an email address in storage layer
    /// </summary>
    [Serializable]
    public class EmailAddressEntity : EmailAddressEntityBase
    {
        #region Public Methods
        /// <summary>
        /// Gets an EmailAddressEntity by Name.
        /// </summary>
        /// <param name="address">The Email Address</param>
        /// <returns>An EmailAddressEntity</returns>
        public static EmailAddressEntity GetByAddress(string address, bool addIfNotPresent)
        {
            // Limit 1 means that if the same address appears on several rows, only one of them is
            // returned.
            EmailAddressEntity toRet = GetItemFromQuery(QueryTools.Limit("select * from " + TableName + " where Address = @a", 1), new SqlParameter[] { new SqlParameter("@a", address) });
            if (toRet == null)
            {
                if (addIfNotPresent)
                {
                    // A failed save is swallowed and null is returned. Callers must therefore
                    // handle null even when addIfNotPresent is true.
                    try
                    {
                        toRet = new EmailAddressEntity{Address = address};
                        toRet.Save();
                    }
                    catch
                    {
                        toRet = null;
                    }
                }
            }
            return toRet;
        }
        #endregion
    }
}
