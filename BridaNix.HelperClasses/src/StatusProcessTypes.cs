/*
 * Wraps the nested CloseValidationType enum, whose values are Agent, User and Everyone. The class
 * holds nothing else.
 */
using System;

namespace BridaNix.HelperClasses
{
	public class StatusProcessTypes
	{
		#region Validation Type For Closing Helper

		/// <summary>
		/// Validation Info.
		/// </summary>
		public enum CloseValidationType
		{
			Agent,
			User,
			Everyone
		}
		#endregion

		public StatusProcessTypes()
		{
		}
	}
}
