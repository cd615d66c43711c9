using System;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	/// <summary>
	/// This is an entity class for BridaNix.Data.Role and can be used anywhere that object is used.
	/// </summary>
	[Serializable]
	public class RoleEntity : RoleEntityBase
	{
	}
}
