using System;
using System.Data.SqlClient;
using System.Net.Mail;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data
{
	/// <summary>
	/// Business Object implementation
	///
	/// Represents a single row in the table: WhosOnFilterCondition.
	/// </summary>
	public partial class WhosOnFilterConditionEntity : WhosOnFilterConditionEntityBase
	{
		/// <summary>
		/// Default.
		/// </summary>
		public WhosOnFilterConditionEntity()
		{
			// Same value the base field already starts with; assigning it through the setter
			// leaves the change flag unset, since the values are equal.
			ConditionValue=  string.Empty;
		}
	}
}
