/*
 * Declares shared value types: login security levels, a navigation link made of section, url and
 * text, and kinds of validation failure.
 */
using System.Web;
using System.Web.UI;

namespace EvbeDex.Web
{
	/// <summary>
	/// Defines the log in security levels
	/// </summary>
	public enum AuthenticationSecurityLevel
	{
		/// <summary>
		/// Numbers are assigned explicitly, so each level keeps its value even if members are
		/// reordered.
		/// </summary>
		SystemAdmin = 0, 
		DomainAdmin = 1, 
		User = 2
	}

	public struct NavLink
	{
		public string Section;
		public string Url;
		public string Text;
	}

	public enum ValidationFailureType
	{
		NumberInvalidChars, 
		CannotBeEmpty, 
		BadEmailAddress, 
		NumberMustBeGreaterThanZero, 
		NumberMustBeGreaterOrEqualToZero
	}
}
