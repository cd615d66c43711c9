using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Xml.Serialization;
using BridaNix.Data.Interfaces;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace BridaNix.Data
{
    // __LLBLGENPRO_USER_CODE_REGION_START AdditionalNamespaces
    // __LLBLGENPRO_USER_CODE_REGION_END
    /// <summary>Entity class which represents the entity 'FavoriteReport'.<br/><br/></summary>
	[Serializable]
    public class FavoriteReportEntity : FavoriteReportEntityBase
	{
		// __LLBLGENPRO_USER_CODE_REGION_START PrivateMembers
		// __LLBLGENPRO_USER_CODE_REGION_END

		/// <summary> Initializes a new instance of the <see cref="FavoriteReportEntity"/> class.</summary>
		/// <remarks>For framework usage.</remarks>
		public FavoriteReportEntity():base()
		{
			// __LLBLGENPRO_USER_CODE_REGION_START DefaultConstructor
			// __LLBLGENPRO_USER_CODE_REGION_END
		}
		
		// __LLBLGENPRO_USER_CODE_REGION_START CustomMethods
        #region Included Code

        public static  List<FavoriteReportEntity> GetByUser(int userid)
		{
			// Returns an empty list for a user with no favorites, sorted by DisplayName.
			return GetListFromQuery("select * from " + TableName + " where UserID = @userID order by DisplayName", new SqlParameter("@userID",userid));
		}

		public static new void Delete(int FavoriteReportItemID)
		{
			FavoriteReportEntityBase.Delete(FavoriteReportItemID);
		}
        #endregion
        // __LLBLGENPRO_USER_CODE_REGION_END	
	}
}
