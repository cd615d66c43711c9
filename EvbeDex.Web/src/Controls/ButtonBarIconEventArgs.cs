using System;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Represents an event raised from a ButtonBarIcon postback
	/// </summary>
	public class ButtonBarIconEventArgs : EventArgs
	{
		/// <summary>
		/// Passed parameter from the render code
		/// </summary>
		public String Argument = String.Empty;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="Arg"></param>
		public ButtonBarIconEventArgs(String Arg)
		{
			// A null argument replaces the String.Empty default.
			Argument = Arg;
		}
	}
}
