namespace BridaNix.Data.HelperClasses
{
	/// <summary>
	/// Interfaces that can be used to access chat functionality.
	/// </summary>
	public enum InterfaceUsedTypes
	{
		/// <summary>
		/// Agent interface.
		/// </summary>
		AgentWebInterface,
		/// <summary>
		/// End user interface.
		/// </summary>
		UserWebInterface,
		/// <summary>
		/// Email.
		/// </summary>
		Email,
		/// <summary>
		/// Web service.
		/// </summary>
		WebService,
		/// <summary>
		/// Background process.
		/// </summary>
		BackgroundProcess,
		/// <summary>
		/// Automated rebalancing.
		/// </summary>
		AutomatedRebalancing,
		/// <summary>
		/// Transferring chats between agents.
		/// </summary>
		AgentHandoff,
	}
}
