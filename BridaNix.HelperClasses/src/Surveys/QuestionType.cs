using System.Linq;

namespace BridaNix.HelperClasses.Surveys
{
	/// <summary>
	/// The different types of questions supported in BridaNix.
	/// </summary>
	public enum QuestionType
	{
		/// <summary>
		/// Base storage value
		/// </summary>
		Unknown      = 0,
		/// <summary>
		/// Agent may enter only a short response (50 chars)
		/// </summary>
		ShortText    = 1,
		/// <summary>
		/// Agent may enter a long response
		/// </summary>
		LongText     = 2,
		/// <summary>
		/// Agent may select one option from a list of responses
		/// </summary>
		ChooseOne    = 3,
		/// <summary>
		/// Agent may select one or more options from a list of responses
		/// </summary>
		ChooseMany   = 4,
		/// <summary>
		/// Agent may respond yes or no
		/// </summary>
		YesNo        = 5,
		/// <summary>
		/// Agent may respond with a number representing a rating
		/// </summary>
		Rating       = 6,
	}
}
