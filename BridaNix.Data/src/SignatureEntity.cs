/*
 * Signatures are stored with an optional brand, department and group ID, and the row with all
 * three null is the global signature. Queries count, delete and list them, the list carrying
 * brand, department and group names from left joins. DoesSignatureExist tests whether one row
 * exists for given IDs, and GetSignature scores the candidate rows to pick the most specific.
 * EnsureBaseSignatureCreated seeds the global signature from a resource string only when no
 * signatures exist and the setting does not already record a created default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

namespace BridaNix.Data
{
    /// <summary>
    /// Represents a ticket signature entity. 
    /// </summary>
    [Serializable]
    public class SignatureEntity : SignatureEntityBase
    {
        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <returns></returns>
        public static int GetCount()
        {
            // Counts every row, the global signature included, so EnsureBaseSignatureCreated sees
            // any signature at all as a reason not to seed.
            return DataLayerShortcut.ExecuteScalar(
                    "select count(*) from " + TableName,
                    new SqlParameter[] {});
        }

        /// <summary>
        /// Delete signature.
        /// </summary>
        /// <param name="signatureId">The signature id.</param>
        public static void Delete(int signatureId)
        {
            // Only the table name is formatted into the text; the ID travels as a parameter.
            string sql = string.Format("delete from {0} where signatureid = @sigid", TableName);
            DataLayerShortcut.ExecuteNonQuery(sql, new SqlParameter("@sigid", signatureId));
        }

        /// <summary>
        /// Gets the hierarchically sorted signatures.
        /// </summary>
        /// <returns></returns>
        public static List<ProjectedSignatureDetails> GetHierarchicallySortedSignatures()
        {
            List<ProjectedSignatureDetails> returnMe = new List<ProjectedSignatureDetails>();
            // Left joins keep signatures whose brand, department or group is null, with null names
            // in those columns; the sort then groups rows by brand, then department, then group.
            string sql = "select S.SignatureID, B.BrandName, D.DisplayName as DepartmentName, G.GroupName from " + SignatureEntity.TableName + " S " +
                " left join " + BrandEntity.TableName + " B on S.BrandID = B.BrandID " +
                " left join " + DepartmentEntity.TableName + " D on S.DepartmentID = D.DepartmentID " +
                " left join " + GroupEntity.TableName + " G on S.GroupID = G.GroupID " +
                " order by B.BrandName, D.DisplayName, G.GroupName";

            // The delegate runs once per row and appends to the captured list, so the state
            // argument passed alongside is not read by it.
            BridaNix.Data.SpecialQueries.QueryRunner.ExecuteReader(
                delegate(System.Data.IDataReader reader, object data) {
                    returnMe.Add(new ProjectedSignatureDetails {
                        SignatureID = (int)(reader)["SignatureID"],
                        BrandName = System.Data.IDataReader_ExtensionMethods7BCA73B06BAB478aA3AC6AC60979BA25.ReadString(reader,  "BrandName", GlobalStrings.All),
                        DepartmentName = System.Data.IDataReader_ExtensionMethods7BCA73B06BAB478aA3AC6AC60979BA25.ReadString(reader,  "DepartmentName"), GroupName = System.Data.IDataReader_ExtensionMethods7BCA73B06BAB478aA3AC6AC60979BA25.ReadString(reader,  "GroupName")
                    });
                },
                returnMe, sql);

            return returnMe;
        }

        /// <summary>
        /// Does the signature exist.
        /// </summary>
        /// <param name="brandID">The brand ID.</param>
        /// <param name="departmentId">The department id.</param>
        /// <param name="groupID">The group ID.</param>
        /// <returns></returns>
        public static bool DoesSignatureExist(int? brandID, int? departmentId, int? groupID, out int signatureId)
        {
            string whereClause = string.Empty;
            List<SqlParameter> dataToPass = new List<SqlParameter>();
            if (brandID != null)
            {
                dataToPass.Add(new SqlParameter("@brandId", brandID.Value));
                whereClause = "BrandID = @brandId";
            }

            if (departmentId != null)
            {
                dataToPass.Add(new SqlParameter("@deptId", departmentId.Value));
                whereClause = "DepartmentID = @deptId";
            }

            if (groupID != null)
            {
                dataToPass.Add(new SqlParameter("@groupId", groupID.Value));
                whereClause = "GroupID = @groupId";
            }

            // With no IDs given, the clause matches the global signature only; a row with any ID
            // set would not count.
            if (brandID == null && departmentId == null && groupID == null)
                whereClause = "GroupID is null AND DepartmentID is null AND BrandID is null";
            string sql = string.Format("select * from {0} where {1} ", SignatureEntity.TableName, whereClause);
            var signature = GetItemFromQuery(sql, dataToPass.ToArray());
            // Zero is written to the out value whenever no row is found.
            signatureId = signature != null ? signature.SignatureID : 0;
            return signature != null;
            
        }

        /// <summary>
        /// Gets the global signature.
        /// </summary>
        /// <returns>Global Signature Entity</returns>
        public static SignatureEntity GetGlobalSignature()
        {
            string sql = "Select * from " + SignatureEntity.TableName + " where GroupID is null AND DepartmentID is null AND BrandID is null";

            return GetItemFromQuery(sql);
            
        }

        public static SignatureEntity GetSignature(int? brandID, int? departmentID, int? groupID)
        {
            // The query returns every row that matches any given ID, plus the global one; the best
            // match is chosen in memory below.
            string sql = "select * from " + SignatureEntity.TableName +
                        " where GroupID = @groupid or DepartmentID = @deptid or BrandID = @brandid or (GroupID is null and DepartmentID is null and BrandID is null)";

            List<SignatureEntity> signatures = SignatureEntity.GetListFromQuery(sql,
                    new SqlParameter("@groupid", groupID),
                    new SqlParameter("@deptid", departmentID),
                    new SqlParameter("@brandid", brandID));
            SignatureEntity returnVal = null;
            int valuePriorty = 0;
            foreach (SignatureEntity sig in signatures)
            {
                // Each match adds its weight (brand 10, department 20, group 30) and each null
                // column adds 1. For example, a row with the asked group and null brand and
                // department scores 30+1+1=32, a brand-only row with the asked brand scores
                // 10+2=12, and the global row scores 3.
                int signatureValuePriorty = 0;
                if (brandID != null && sig.BrandID == brandID)
                    signatureValuePriorty += 10;

                if (departmentID != null && sig.DepartmentID == departmentID)
                    signatureValuePriorty += 20;

                if (groupID != null && sig.GroupID == groupID)
                    signatureValuePriorty += 30;

                if (sig.BrandID == null)
                    signatureValuePriorty++;

                if (sig.DepartmentID == null)
                    signatureValuePriorty++;

                if (sig.GroupID == null)
                    signatureValuePriorty++;

                // The strict comparison keeps the first row on a tie, and a row scoring zero is
                // never picked, so null comes back when nothing scores.
                if (signatureValuePriorty > valuePriorty)
                {
                    returnVal = sig;
                    valuePriorty = signatureValuePriorty;
                }
            }
            return returnVal;

        }

        public static void EnsureBaseSignatureCreated()
        {
            int count = GetCount();
            // TryParse leaves the flag false when the setting is missing or not a boolean, so only
            // an explicit true stops seeding while the table is empty.
            string defaultSigCreatedSetting = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Options, "DefaultSignatureCreated");
            bool signatureAlreadyCreated;
            Boolean.TryParse(defaultSigCreatedSetting, out signatureAlreadyCreated);
            if (count > 0 || signatureAlreadyCreated)
                return;

            string DefaultBaseSignature = EvbeDex.Common.ResourceManager.GetGlobalResourceString("~Signatures.DefaultBaseSignature");
            var baseSignature = new SignatureEntity
            {
                BrandID = null,
                DepartmentID = null,
                GroupID = null,
                Signature = DefaultBaseSignature,
            };

            // The flag is written only when the setting has no value at all; a non-empty value
            // that is not true is left as it is.
            if (String.IsNullOrEmpty(defaultSigCreatedSetting))
                GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "DefaultSignatureCreated", true);
            // The new row has all three IDs null, so it becomes the global signature that
            // GetGlobalSignature and GetSignature find.
            baseSignature.Save();
        }
    }

    /// <summary>
    /// A signature with the names of the brand, department and group it applies to.
    /// </summary>
    public class ProjectedSignatureDetails
    {
        /// <summary>
        /// In the shown code these values are filled only by GetHierarchicallySortedSignatures, one
        /// object per signature row.
        /// </summary>
        public int SignatureID { get; set; }
        public String BrandName { get; set; }
        public String DepartmentName { get; set; }
        public String GroupName { get; set; }
    }
}
