using BridaNix.Data;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;
using CoreLab.MySql;
using System.Data.Common;
using Microsoft.ApplicationBlocks.Data;


namespace BridaNix.Data
{
	/// <summary>
	/// ENTITY class:  EventGroupEntity
	/// </summary>
    [Serializable]
    public class EventGroupEntity : EventGroupEntityBase
	{
        #region Static custom-query/select methods
        /// <summary>
        /// Gets the event groups of a user (or those without a user when none is given), ordered by name.
        /// </summary>
        public static List<EventGroupEntity> GetByUserID(Nullable<int> UserID)
        {
            // With a value, only that user's groups are returned, sorted by name.
            if (UserID.HasValue)
            {
                return GetListFromQuery("select * from " + EventGroupEntity.TableName + " where UserID = @uid order by EventGroupName",
                    new SqlParameter("@uid", UserID.Value));
            }
            else
            {
                // Null asks for groups owned by nobody. "is null" is used because comparing NULL
                // with "=" matches no rows.
                return GetListFromQuery("select * from " + EventGroupEntity.TableName + " where UserID is null order by EventGroupName");
            }
        }
        #endregion

        #region Static methods for deleting by id
        /// <summary>
        /// Static method that performs deleting by id on this object.  
        /// </summary>
        public static void Delete(int id) { EventGroupEntityBase.Delete(id); }
        #endregion
    }
}
