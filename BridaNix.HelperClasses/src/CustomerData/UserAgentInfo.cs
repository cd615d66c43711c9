using System;
using System.Text.RegularExpressions;

namespace BridaNix.HelperClasses.CustomerData
{
	/// <summary>
	/// One entry of a user-agent table. Entries sort longest pattern first, so more specific
	/// patterns are tried before general ones.
	/// </summary>
	public class UserAgentInfo : IComparable
	{
		/// <summary>
		/// This is the regex compiled search to search against for a match
		/// </summary>
		Regex _rx = null;

		

		String _pattern = "";
		/// <summary>
		/// This is the text pattern that the useragent must contain.
		/// this is not a compiled search. It gets compiled before being assigned to
		/// _rx.
		/// </summary>
		public string pattern
		{
			get
			{
				return _pattern;
			}
			// The value is a wildcard mask: "*" matches any run of characters and "?" matches one.
			// The backslash is escaped first so that escapes added later are not doubled. Example:
			// "Mozilla/5.0*" becomes "Mozilla/5\.0.*". The getter returns this escaped form, not
			// the value that was set.
			set 
			{
				// create a simple pattern to find
				_pattern = value;

				// double slashes also can be interpreted by rx
				_pattern = _pattern.Replace(@"\", @"\\");

				// periods
				_pattern = _pattern.Replace(@".", @"\.");

				// $
				_pattern = _pattern.Replace(@"$", @"\$");
				
				// ^
				_pattern = _pattern.Replace(@"^", @"\^");
	
				// open/close brackets
				_pattern = _pattern.Replace(@"{", @"\{");
				_pattern = _pattern.Replace(@"}", @"\}");
		
				// range of values
				_pattern = _pattern.Replace(@"[", @"\[");
				_pattern = _pattern.Replace(@"]", @"\]");

				// open/close parens
				_pattern = _pattern.Replace(@"(", @"\(");
				_pattern = _pattern.Replace(@")", @"\)");

				// pipe chars
				_pattern = _pattern.Replace(@"|", @"\|");

				// plus sign
				_pattern = _pattern.Replace(@"+", @"\+");

				// simple asterisk character
				_pattern = _pattern.Replace(@"*", @".*");

				// simple question mark character
				_pattern = _pattern.Replace(@"?", @".");

				// Now Compile the search
				_rx = new Regex(_pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
			}
		}
		

		/// <summary>
		/// Browser signature string
		/// </summary>
		public string browser = "";
		
		/// <summary>
		/// Browser major version number
		/// </summary>
		public string browserversion = "";
		
		/// <summary>
		/// Platform of operation (ie; win32, win16, win9x, macppc, mac68k, linux-x11-i686, etc)
		/// </summary>
		public string platform = "";

		/// <summary>
		/// If true, this entry is for a search engine user and is not normally displayed
		/// </summary>
		public bool isSpider = false;
		

		/// <summary>
		/// Implements the IComparable method on the object so that they can be sorted 
		/// based on what we deem RE match length. We do this by comparing the pattern 
		/// lengths.
		/// </summary>
		/// <param name="obj">The other ua we are comparing to</param>
		/// <returns>The relative comparison value</returns>
		public int CompareTo(Object obj)
		{
			// Throws InvalidCastException for anything but a UserAgentInfo.
			UserAgentInfo otherUA = (UserAgentInfo)obj;
			if(_pattern.Length == otherUA._pattern.Length) {
				// Equal lengths fall back to a culture-sensitive string order.
				return _pattern.CompareTo(otherUA._pattern);
			}

			// Example: lengths 4 and 10 give 10 - 4 = 6, so the longer pattern sorts first.
			return (otherUA._pattern.Length - _pattern.Length);
		}

		/// <summary>
		/// Does a match on the passed in user agent string to see if it's a match
		/// to the regex of this item.
		/// </summary>
		/// <param name="agentString">The UserAgent string to compare</param>
		/// <returns>True if it is a match, false if not</returns>
		public bool IsMatch(string agentString) {
			// Reached when pattern was never set. The empty pattern then matches every agent
			// string.
			if(_rx == null) {
				_rx = new Regex(_pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
			}

			// The match is unanchored, so the pattern may occur anywhere in the agent string.
			if(_rx.IsMatch(agentString)) {
				return true;
			}

			return false;
		}


		/// <summary>
		/// A simple copy method to duplicate an entity.
		/// </summary>
		/// <returns>Another instance of the entity with the same properties set</returns>
		public UserAgentInfo ShallowCopy() {
			UserAgentInfo uAgent = new UserAgentInfo();
			uAgent.browser = browser;
			uAgent.browserversion = browserversion;
			uAgent.platform = platform;
			uAgent.isSpider = isSpider;
			uAgent._pattern = _pattern;
			// The compiled Regex is shared with the copy rather than rebuilt.
			uAgent._rx = _rx;

			return uAgent ;
		}
	}
}
