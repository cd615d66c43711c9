/*
 * Loads, caches and updates department rows: the query helpers run SQL against the department
 * table and return lists, a dictionary keyed by ID, or the department tied to a ticket. Every save
 * through this class clears DepartmentCache so later cached lookups reload. Startup helpers create
 * the internal placeholder department when it is absent and give a default brand to departments
 * whose BrandID is 0. Deletion is a soft delete: the department's groups are deleted first, then
 * the department is flagged IsDeleted and saved.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.ApplicationBlocks.Data;
using BridaNix.Data.Caching;
using EvbeDex.Common;

#endregion

namespace BridaNix.Data
{
    /// <summary>
    ///     Summary:     Class for the department schema object
    /// </summary>
    [Serializable()]
    public class DepartmentEntity : DepartmentEntityBase, IComparable<DepartmentEntity>
    {
        /// <summary>
        /// ID that EnsureTypesCreated looks up and, if no row exists, creates as the internal
        /// placeholder department.
        /// </summary>
        public static int Department_InternalUnassigned;

        #region Convenience methods

        /// <summary>
        ///     Returns a formatted display name that includes extra info (such as whether the item is deleted)
        /// </summary>
        public string NameForReports
        {
            get
            {
                // The suffix is added only for deleted departments, so a deleted "Sales" becomes
                // "Sales " followed by GlobalStrings.DeletedComment.
                string suffix = "";
                if (IsDeleted)
                    suffix = " " + GlobalStrings.DeletedComment;
                return DisplayName + suffix;
            }
        }

        public int CompareTo(DepartmentEntity other)
        {
            // Orders departments by DisplayName using string.CompareTo, which is
            // culture-sensitive; a null other throws NullReferenceException.
            return DisplayName.CompareTo(other.DisplayName);
        }

        internal static List<DepartmentEntity> GetAll(bool includeDeleted)
        {
            // When includeDeleted is false the IsDeleted = 0 filter is added; results are always
            // ordered by DisplayName.
            return GetListFromQuery(String.Format("select * from {0} {1} order by DisplayName", TableName,
                                                  includeDeleted ? string.Empty : " where IsDeleted = 0"));
        }

        internal static List<DepartmentEntity> GetAll()
        {
            return GetAll(false);
        }

        internal static Dictionary<int, DepartmentEntity> GetDictionary()
        {
            return GetDictionary(false);
        }

        public static int GetNewDepartmentID()
        {
            // Returns one past the highest existing ID, so if the largest DepartmentID is 7 the
            // result is 8.
            return DataLayerShortcut.ExecuteScalar("select max(DepartmentID)+1 from " + TableName);
        }

        internal static Dictionary<int, DepartmentEntity> GetDictionary(bool includeDeleted)
        {
            List<DepartmentEntity> list = GetAll(includeDeleted);
            Dictionary<int, DepartmentEntity> coll = new Dictionary<int, DepartmentEntity>();
            // The indexer is used rather than Add, so a repeated DepartmentID keeps the last row
            // instead of throwing.
            foreach (DepartmentEntity item in list)
                coll[item.DepartmentID] = item;
            return coll;
        }

        public static DepartmentEntity GetByTicket(int TicketID)
        {
            // Follows ticket to group to department, so the result is the department owning the
            // group the ticket belongs to.
            string query = @"select D.* from " + TableName +
                           @" D
                    inner join " + GroupEntityBase.TableName +
                           @" G ON G.DepartmentID = D.DepartmentID
                    inner join " + TicketEntityBase.TableName +
                           @" T ON T.GroupID = G.GroupID 
				where T.TicketID = @ticketid";
            return GetItemFromQuery(query, new System.Data.SqlClient.SqlParameter("@ticketid", TicketID));
        }

        public new void Save()
        {
            base.Save();
            // Cache is cleared after the write so readers of DepartmentCache see the saved values.
            DepartmentCache.Clear();
        }

        public static void EnsureTypesCreated()
        {
            CreateIfNeeded(Department_InternalUnassigned, "!Internal!", true);
        }

        private static void CreateIfNeeded(int id, string displayname, bool isInternal)
        {
            try
            {
                // A new row is built only when Get finds nothing; an existing department with this
                // ID is left unchanged.
                DepartmentEntity type = Get(id);
                if (type == null)
                {
                    // The new department takes the default brand's ID and has tickets and chat
                    // disabled.
                    int brandid = BrandCache.DefaultBrand().BrandID;
                    type = new DepartmentEntity();
                    type.DisplayName = displayname;
                    type.DepartmentID = id;
                    type.IsDeleted = false;
                    type.IsInternal = isInternal;
                    type.TicketsEnabled = false;
                    type.ChatEnabled = false;
                    type.PostChatText = ResourceManager.GetGlobalResourceString("@DefaultPostChatText");
                    type.BrandID = brandid;
                    type.Save();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        ///     Marks a department as deleted, and all its groups as deleted.  Can be undone.
        /// </summary>
        public static void DeleteDepartment(int departmentID)
        {
            // Groups are soft-deleted before the department; if Get returns null for the ID, the
            // next line throws after the groups are already deleted.
            foreach (GroupEntity g in GroupEntityBase.GetByDepartmentID(departmentID))
                GroupEntity.DeleteGroup(g.GroupID);
            DepartmentEntity d = DepartmentEntityBase.Get(departmentID);
            d.IsDeleted = true;
            d.Save();
            // d is typed as DepartmentEntity, so d.Save runs this class's Save, which also clears
            // the cache.
            DepartmentCache.Clear();
        }
        
        public static TimeSpan GetAverageResponseTime(int departmentID, DateTime startDate, DateTime endDate, bool includeDeleted)
        {
            return new TimeSpan(0);
        }

        /// <summary>
        ///     If departments don't have a brand id, update them with the default one
        /// </summary>
        public static void EnsureAllDepartmentsHaveBrand()
        {
            // GetAll() excludes deleted departments, so deleted ones keep a BrandID of 0.
            List<DepartmentEntity> alldepts = GetAll();
            IEnumerable<DepartmentEntity> deptsWithZeroBrand = alldepts.Where(d => d.BrandID == 0);
            BrandEntity defaultBrand = BrandCache.DefaultBrand();
            // The Where filter is evaluated lazily during this loop; each Save here also clears
            // DepartmentCache.
            foreach (DepartmentEntity dept in deptsWithZeroBrand)
            {
                dept.BrandID = defaultBrand.BrandID;
                dept.Save();
            }
        }

        /// <summary>
        ///     Sets all the departments survey definition after chat id to null for the specified survey definition that was just
        ///     deleted.
        /// </summary>
        public static void UpdateSurveyDefinitionAfterChatToNull(int surveyDefinitionId)
        {
            // Clears the reference in every department pointing at the given survey definition,
            // leaving other departments untouched.
            var query = string.Format(@"update {0} set SurveyDefinitionIDAfterChat = null where SurveyDefinitionIDAfterChat = @sdid", DepartmentEntityBase.TableName);
            DataLayerShortcut.ExecuteNonQuery(query, new System.Data.SqlClient.SqlParameter("@sdid", surveyDefinitionId));
        }
        /// <summary>
        ///     Sets all the departments survey definition after ticket id to null for the specified survey definition that was just
        ///     deleted.
        /// </summary>
        public static void UpdateSurveyDefinitionAfterTicketToNull(int surveyDefinitionId)
        {
            // Same as the after-chat update, but for the after-ticket survey column.
            var query = string.Format(@"update {0} set SurveyDefinitionIDAfterTicket = null where SurveyDefinitionIDAfterTicket = @sdid", DepartmentEntityBase.TableName);
            DataLayerShortcut.ExecuteNonQuery(query, new System.Data.SqlClient.SqlParameter("@sdid", surveyDefinitionId));
        }

        #endregion
    }
}
