using System;
using EvbeDex.Web;
using System.Security.Cryptography;
using BridaNix.Data.SpecialQueries;

namespace BridaNix.Data
{
	#pragma warning disable 1591

	/// <summary>
	/// This class contains changes made for tracking information regarding the data that is sent to the database. These values are not saved to the database and can only be used in code.
	/// </summary>
	[Serializable]
	public class EntityBase
	{
		/// <summary>
		/// Denotes whether or not the object has been deleted in code but not yet saved to the database.
		/// </summary>
		/// <returns>A boolean denoting the current status of the object deletion state.</returns>
		public bool SessionDeleted
		{
			// Tracks a deletion in memory only. It is never written to the database, and it is
			// reset to false on each new instance.
			get; set;
		}

		/// <summary>
		/// Denotes whether or not this object was added in code but hasn't yet been saved to the database.
		/// </summary>
		/// <returns>A boolean denoting the current status of whether the object was added to the database through code without having a submit executed.</returns>
		public bool SessionNew
		{
			// True for an object created in code whose insert has not yet been submitted. Like
			// SessionDeleted, it exists only in memory.
			get; set;
		}
	}
	#pragma warning restore 1591
}
