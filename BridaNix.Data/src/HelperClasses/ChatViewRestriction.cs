namespace BridaNix.Data.HelperClasses
{
	/// <summary>
	/// Allowed users to view the chat request.
	/// </summary>
	public enum ChatViewRestriction
	{
		/// <summary>
		/// No restriction
		/// </summary>
		None,
		/// <summary>
		/// Only agents
		/// </summary>
		Agent,
		/// <summary>
		/// Only chatters
		/// </summary>
		Customer,
	}
}
