namespace BridaNix.Data.HelperClasses
{
	/// <summary>
	/// The type of chats to show in a chat list.
	/// </summary>
	public enum ChatListViewType
	{
			/// <summary>
			/// Show all chats.
			/// </summary>
			All,
			/// <summary>
			/// Show only the active chats.
			/// </summary>
			Active,
			/// <summary>
			/// Show only the completed chats.
			/// </summary>
			Completed,
	}
}
