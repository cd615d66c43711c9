/*
 * Adds enum-typed views of the stored Operator and Field values. It also clears
 * WhosOnFilterConditionCache after a condition is saved or deleted, so later reads do not return
 * stale conditions.
 */
using System;
using System.Data.SqlClient;
using CoreLab.MySql;
using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
    [Serializable]
    public partial class WhosOnFilterConditionEntity : WhosOnFilterConditionEntityBase
    {
        public BridaNix.Data.WhosOn.WhosOnFilterTypes.OperatorType OperatorEnum
        {
            // The cast is unchecked, so a stored number outside the enum yields an unnamed enum
            // value rather than an error.
            get { return (BridaNix.Data.WhosOn.WhosOnFilterTypes.OperatorType)Operator; }
        }

        public BridaNix.Data.WhosOn.WhosOnFilterTypes.ConditionColumns FieldEnum
        {
            get { return (BridaNix.Data.WhosOn.WhosOnFilterTypes.ConditionColumns)Field; }
        }

        public override void Save()
        {
            base.Save();
            // The cache is cleared only after base.Save returns, so a save that throws leaves the
            // cache untouched.
            Caching.WhosOnFilterConditionCache.Clear();
        }

        public static new void DeleteFilterCondition(Int32 FilterConditionID_In)
        {
            var _P0 = FilterConditionID_In;

            WhosOnFilterConditionEntityBase.Delete(_P0);
            Caching.WhosOnFilterConditionCache.Clear();
        }
    }
}
