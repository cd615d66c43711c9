/*
 * Thin static wrappers over the base rule entity: one deletes a rule by its ID, the other loads
 * every rule row whose GroupID matches the ID passed in as a parameter.
 */
namespace BridaNix.Data
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    [Serializable]
    public class RebalanceRuleEntity : RebalanceRuleEntityBase
    {
        public static void Delete(int ruleID)
        {
            RebalanceRuleEntityBase.Delete(ruleID);
        }

        public static List<RebalanceRuleEntity> GetByGroupID(int groupID)
        {
            return RebalanceRuleEntityBase.GetListFromQuery("select * from " + TableName + " where GroupID = @id", new SqlParameter("@id", groupID));
        }        
    }
}
