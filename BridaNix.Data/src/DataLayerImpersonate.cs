namespace BridaNix.Data
{
	/// <summary>
	/// The data layer's name for EvbeDex's impersonation scope, so the entity classes of this
	/// namespace reach it as they name it.
	/// </summary>
	public class DataLayerImpersonate : EvbeDex.Data.DataLayerImpersonate
	{
		public DataLayerImpersonate()
		{
		}

		/// <summary>
		/// The scope is the same whatever database the connection string names.
		/// </summary>
		public DataLayerImpersonate(string connectionString)
		{
		}
	}
}
