using System;
using System.Data.SqlClient;

namespace BridaNix.Data
{
	///<summary>
	///Entity Class providing a mid-level abstraction for a the <see cref="CustomDataSearchInCustomTemplate" /> Table.
	///</summary>
	[Serializable]
	public class CustomDataSearchInCustomTemplateEntity : CustomDataSearchInCustomTemplateEntityBase
	{
        public static void DeleteForCustomTemplate(int customTemplateID)
        {
            // Removes all search links for the template in one statement; when there are none, it
            // does nothing.
            DataLayerShortcut.ExecuteNonQuery("DELETE FROM " + CustomDataSearchInCustomTemplateEntityBase.TableName + " WHERE CustomTemplateID = @customTemplateID", new SqlParameter("@customTemplateID", customTemplateID));
        }
	}
}
