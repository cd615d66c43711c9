/*
 * Holds the data for a custom web action: an optional role whose name is looked up on demand, and
 * a flag that shows the action under every brand. New actions start with that flag set. Two brand
 * queries differ in one way: the first also returns actions flagged for all brands, while the
 * second returns only actions with an explicit link to the brand.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace BridaNix.Data
{
    [System.Serializable()]
    public class WebCustomActionEntity : WebCustomActionEntityBase
    {
        public WebCustomActionEntity()
        {
            DisplayInAllBrands = true;
        }

        public string RoleName
        {
            get
            {
                RoleEntity role;

                // A null RoleID and a role that cannot be found both yield an empty name;
                // otherwise the nullable ID is cast to short for the lookup.
                if (RoleID == null)
                {
                    return "";
                }

                role = RoleEntityBase.Get((short)RoleID);

                if (role != null)
                {
                    return role.RoleName;
                }
                else
                {
                    return "";
                }
                
            }
        }

        public static new void Delete(int customActionID)
        {
            WebCustomActionEntityBase.Delete(customActionID);
        }

        /// <summary>
        /// Returns actions linked to this brand plus all actions flagged for every brand. Only link
        /// rows for this brand are joined, so an action linked to several brands comes back once.
        /// </summary>
        public static List<WebCustomActionEntity> GetBrandedCustomActions(BrandEntity brand)
        {
            // Left joins keep actions that have no link for this brand; b.BrandID is null for
            // those, so only the DisplayInAllBrands test can still select them.
            string query = string.Format(@"select wca.* from {0} wca 
					left outer join {1} wcab on wca.webcustomactionid = wcab.webcustomactionid and wcab.brandid = @brandId
					left outer join {2} b on wcab.brandid = b.brandid
					where b.BrandID = @brandId or wca.DisplayInAllBrands = 1
					order by wca.DisplayOrder, wca.Title",
                    WebCustomActionEntityBase.TableName,
                    WebCustomActionBrandEntityBase.TableName,
                    BrandEntityBase.TableName);

            List<WebCustomActionEntity> lst =
                WebCustomActionEntityBase.GetListFromQuery(query, new SqlParameter[] { new SqlParameter("@brandId", brand.BrandID) });

            return lst;
        }

        public static List<WebCustomActionEntity> GetBrandedCustomActionsNotDisplayInAllBrands(BrandEntity brand)
        {
            // The join matches link rows for any brand, but the where clause keeps only rows whose
            // brand is this one. Actions without a link to this brand are therefore dropped,
            // whatever their DisplayInAllBrands value.
            string query = string.Format(@"select wca.* from {0} wca 
					left outer join {1} wcab on wca.webcustomactionid = wcab.webcustomactionid
					left outer join {2} b on wcab.brandid = b.brandid
					where b.BrandID = @brandId
					order by wca.DisplayOrder, wca.Title",
                    WebCustomActionEntityBase.TableName,
                    WebCustomActionBrandEntityBase.TableName,
                    BrandEntityBase.TableName);

            List<WebCustomActionEntity> lst =
                WebCustomActionEntityBase.GetListFromQuery(query, new SqlParameter[] { new SqlParameter("@brandId", brand.BrandID) });

            return lst;
        }

    }
}
