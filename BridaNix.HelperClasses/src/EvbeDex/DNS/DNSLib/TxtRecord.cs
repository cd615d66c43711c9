/*
 * Holds a text record's strings in the array passed in, unchanged.
 */
using System;

namespace EvbeDex.DNS.DNSLib
{
	/// <summary>
	/// Text record.
	/// </summary>
	public class TxtRecord
	{
		public String[] textArr = null;

		public TxtRecord(String[] textArr)
		{
			this.textArr = textArr;
		}

	}
}
