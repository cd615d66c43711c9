/*
 * Adds two queries over the time-estimate table, which is keyed by department, group and event
 * type. One reads a group's minute costs per event type, and the other writes a single cost,
 * inserting the row if none exists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters;
using System.ComponentModel.Design.Serialization;
using System.Resources;

using System.Data.SqlClient;
namespace BridaNix.Data
{
    [Serializable()]
    public class TimeEstimateEntity : TimeEstimateEntityBase
    {
        public static Dictionary<EventTypeEntity.EventTypes, double> GetGroupWeights(int DepartmentID, int GroupID)
        {
            Dictionary<EventTypeEntity.EventTypes, double> retVal = new Dictionary<EventTypeEntity.EventTypes, double>();
            List<TimeEstimateEntity> items = GetListFromQuery("select * from " + TableName + " where DepartmentID = @d and GroupID = @g", new SqlParameter("@d", DepartmentID), new SqlParameter("@g", GroupID));
            foreach (TimeEstimateEntity item in items)
                retVal[(EventTypeEntity.EventTypes)item.EventTypeID] = item.MinuteCost;
            return retVal;
        }

        public static void AddOrUpdate(int DepartmentID, int GroupID, EventTypeEntity.EventTypes eventType, double minuteCost)
        {
            // Get returns null when no row has this key, so a new entity is built and Save inserts
            // it; otherwise Save updates the loaded row. DefaultHourlyPayRate keeps its loaded
            // value, or 0 for a new row.
            TimeEstimateEntity te = Get(DepartmentID, GroupID, (int)eventType);
            if (te == null)
                te = new TimeEstimateEntity() { DepartmentID = DepartmentID, GroupID = GroupID, EventTypeID = (int)eventType };
            te.MinuteCost = minuteCost;
            te.Save();
        }
    }
}
