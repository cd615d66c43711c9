/*
 * Deletes every user link row for one rebalance rule with a single parameterized statement against
 * the base entity's table name.
 */
using System;
using System.Data.SqlClient;

namespace BridaNix.Data
{
    [Serializable()]
    public class UserInRebalanceRuleEntity : UserInRebalanceRuleEntityBase
    {
        public static void DeleteByRebalanceRuleID(int rebalanceRuleID)
        {
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where RebalanceRuleID = @id", new SqlParameter("@id", rebalanceRuleID));
        }
    }
}
