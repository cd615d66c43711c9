using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;
using BridaNix.Data.Caching;
using BridaNix.Data.Interfaces;
using System.ComponentModel.Design;

namespace BridaNix.Data
{
    // __LLBLGENPRO_USER_CODE_REGION_START AdditionalNamespaces
    // __LLBLGENPRO_USER_CODE_REGION_END
    /// <summary>Entity class which represents the entity 'CustomDataFieldForBrand'.<br/><br/></summary>
	[Serializable]
    public class CustomDataFieldForBrandEntity : CustomDataFieldForBrandEntityBase
	{
		// __LLBLGENPRO_USER_CODE_REGION_START PrivateMembers
		// __LLBLGENPRO_USER_CODE_REGION_END

		/// <summary> Initializes a new instance of the <see cref="CustomDataFieldForBrandEntity"/> class.</summary>
		/// <remarks>For framework usage.</remarks>
		public CustomDataFieldForBrandEntity():base()
		{
			// __LLBLGENPRO_USER_CODE_REGION_START DefaultConstructor
			// __LLBLGENPRO_USER_CODE_REGION_END
		}
		
		// __LLBLGENPRO_USER_CODE_REGION_START CustomMethods

        #region Included Code

        /// <summary>
        /// Clears all existing CFD values for the given brand ID and saves all new items in the given list.
        /// </summary>
        /// <param name="brandId">Brand whose CFD values are to be modified.</param>
        /// <param name="toSave">List of CFD values for this brand.</param>
        public static void SaveNewFieldValuesForBrand(int brandId, List<CustomDataFieldForBrandEntity> toSave)
        {
            // Every existing value for the brand is deleted before the new ones are written, with
            // no transaction around the two steps. If a save fails partway, the brand keeps only
            // the values saved so far.
            string q = "delete from " + CustomDataFieldForBrandEntity.TableName + " where brandId = @brandId";
            DataLayerShortcut.ExecuteNonQuery(q, new SqlParameter("@brandId", brandId));

            // An empty list leaves the brand with no values at all.
            foreach (var cfd in toSave)
            {
                cfd.Save();
            }
        }

        /// <summary>
        /// Returns the list of CFD values assigned to this brand for the given custom field.
        /// </summary>
        /// <param name="brandId">Brand whose CFD values are to be retrieved.</param>
        /// <param name="customFieldID">Custom field whose CFD values are to be retrieved.</param>
        public static List<CustomDataFieldForBrandEntity> GetByBrandIDAndCustomFieldID(int brandId, int customFieldID)
        {
            return CustomDataFieldForBrandEntity.GetListFromQuery("select * from " + CustomDataFieldForBrandEntity.TableName +
                    " where CustomFieldID = @cfid and BrandID = @bid", new SqlParameter("@cfid", customFieldID), new SqlParameter("@bid", brandId));
        }

        #endregion

		// __LLBLGENPRO_USER_CODE_REGION_END	
	}
}
