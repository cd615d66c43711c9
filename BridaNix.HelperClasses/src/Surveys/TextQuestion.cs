namespace BridaNix.HelperClasses.Surveys
{
	/// <summary>
	/// An abstract class that holds basic behavior and properties for <see cref="Question"/>s that are based on text.
	/// </summary>
	public abstract class TextQuestion : NonRatableQuestion
	{
	}
}
