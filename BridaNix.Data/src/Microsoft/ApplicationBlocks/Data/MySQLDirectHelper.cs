using System.Data;
using CoreLab.MySql;

namespace Microsoft.ApplicationBlocks.Data
{
	/// <summary>
	/// The MySQL counterpart of SqlHelper's reader: runs a command on an open connection that the
	/// caller keeps and closes.
	/// </summary>
	public sealed class MySQLDirectHelper
	{
		private MySQLDirectHelper() {}

		public static MySqlDataReader ExecuteReader(MySqlConnection connection, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
		{
			MySqlCommand cmd = new MySqlCommand(commandText, connection);
			cmd.CommandType = commandType;
			if (commandParameters != null)
			{
				foreach (MySqlParameter p in commandParameters)
					cmd.Parameters.Add(p);
			}
			return cmd.ExecuteReader();
		}
	}
}
