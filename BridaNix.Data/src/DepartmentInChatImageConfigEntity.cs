/*
 * Adds write paths to the department and chat-image-config link entity; each one, a bulk delete or
 * a save, then clears DepartmentInChatImageConfigCache so later reads reload rows.
 */
using System;
using System.Data.SqlClient;
using System.Linq;

namespace BridaNix.Data
{
	[Serializable]
	public class DepartmentInChatImageConfigEntity : DepartmentInChatImageConfigEntityBase
	{

		#region Static Functions

		public static void DeleteForChatImageConfig(int ChatImageConfigID)
		{
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where ChatImageConfigID = @c", new SqlParameter("@c", ChatImageConfigID));

			// Invalidate the cache
			BridaNix.Data.Caching.DepartmentInChatImageConfigCache.Clear();
		}

		#endregion

		public override void Save()
		{
			// The cache is cleared only after base.Save returns, so a save that throws skips the
			// invalidation.
			base.Save();

			// Invalidate the cache
			BridaNix.Data.Caching.DepartmentInChatImageConfigCache.Clear();
		}
	}

}
