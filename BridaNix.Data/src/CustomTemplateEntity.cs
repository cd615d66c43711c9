using BridaNix.Data;

namespace BridaNix.Data
{
    /// <summary>
    /// This class provides the model for the CustomTemplate information.
    /// </summary>
	[System.Serializable]
	public class CustomTemplateEntity : CustomTemplateEntityBase
	{
        /// <summary>
        /// This method will forcibly remove the data from the database. 
        /// </summary>
        /// <param name="id">The primary key value</param>
        public static void PurgeFromDatabase(int id)
        {
            // Removes the row by primary key through the base class, with no further checks.
            Delete(id);
        }
	}
}
