namespace BridaNix.MRS.HelperClasses
{
	/// <summary>
	/// Represents the two different levels of license keys.
	/// </summary>
	public enum FunctionalityKeyType
	{
		/// <summary>
		/// Values start at 1, so a default of 0 matches neither key level.
		/// </summary>
		Professional = 1,
		Enterprise = 2
	}
}
