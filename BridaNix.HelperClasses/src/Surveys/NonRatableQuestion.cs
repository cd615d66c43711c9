namespace BridaNix.HelperClasses.Surveys
{
	/// <summary>
	/// An abstract class to house basic behavior and properties for all non-rateble <see cref="Question"/> types.
	/// </summary>
	public abstract class NonRatableQuestion : Question
	{
	}
}
