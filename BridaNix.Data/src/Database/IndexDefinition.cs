using System.Collections.Generic;

namespace BridaNix.Data.Database
{
	/// <summary>
	/// <para>A database index definition: its name and the columns it covers, in order.</para>
	/// </summary>
	public class IndexDefinition
	{
		/// <summary>
		/// <para>The name of this index</para>
		/// </summary>
		public string Name = string.Empty;
		/// <summary>
		/// <para>The columns of this index, in order</para>
		/// </summary>
		public List<string> Columns = new List<string>();

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">The index name.</param>
		/// <param name="columns">The columns the index covers.</param>
		public IndexDefinition(string name, params string[] columns)
		{
			Name = name;
			Columns.AddRange(columns);
		}
	}
}
