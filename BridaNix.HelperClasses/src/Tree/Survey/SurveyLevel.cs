namespace BridaNix.HelperClasses.Tree.Survey
{
	/// <summary>
	/// Represents the level a Survey is in the tree.
	/// </summary>
	public enum SurveyLevel
	{
		/// <summary>
		/// Brand level
		/// </summary>
		Brand,
		/// <summary>
		/// Department level
		/// </summary>
		Department,
		/// <summary>
		/// Group level
		/// </summary>
		Group,
		/// <summary>
		/// Agent level
		/// </summary>
		Agent,
		/// <summary>
		/// Survey Level
		/// </summary>
		Survey
	}
}
