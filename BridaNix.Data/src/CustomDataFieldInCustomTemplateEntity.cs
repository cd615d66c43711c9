using System;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
namespace BridaNix.Data
{
    [Serializable]
    public class CustomDataFieldInCustomTemplateEntity : CustomDataFieldInCustomTemplateEntityBase
    {
        /// <summary>
        /// Remove all links for the specified custom ticket templateID
        /// </summary>
        /// <param name="customTemplateID">An existing ID</param>
        public static void DeleteForCustomTemplate(int customTemplateID)
        {
            // Every template-to-field link for the template is removed in one statement; a
            // template with no links deletes nothing and does not throw.
            DataLayerShortcut.ExecuteNonQuery("DELETE FROM " + CustomDataFieldInCustomTemplateEntityBase.TableName + " WHERE CustomTemplateID = @customTemplateID", new SqlParameter("@customTemplateID", customTemplateID));
        }
        /// <summary>
        /// Delete a row from the database
        /// </summary>
        /// <param name="customTemplateID">The row's original CustomTemplateID value</param>
        /// <param name="customFieldID">The row's original CustomFieldID value</param>
        public static new void Delete(int customTemplateID, int customFieldID)
        {
            // Hides the protected base Delete so callers can remove one link by its composite key
            // of template and field.
            CustomDataFieldInCustomTemplateEntityBase.Delete(customTemplateID, customFieldID);
        }
    }

}
