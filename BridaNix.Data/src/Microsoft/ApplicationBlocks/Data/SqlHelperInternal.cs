using System;
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
	/// <summary>
	/// Does the SQL Server work behind SqlHelper: builds the command on a connection string, an
	/// open connection or a transaction, runs it and hands back the result. A stored procedure
	/// called with plain values gets its parameters from the server, filled in by position.
	/// </summary>
	internal static class SqlHelperInternal
	{
		private static SqlCommand Prepare(SqlConnection connection, SqlTransaction transaction, CommandType commandType, string commandText, SqlParameter[] commandParameters)
		{
			if (connection.State != ConnectionState.Open)
				connection.Open();
			SqlCommand cmd = new SqlCommand(commandText, connection, transaction);
			cmd.CommandType = commandType;
			if (commandParameters != null)
			{
				foreach (SqlParameter p in commandParameters)
				{
					if (p == null) continue;
					if (p.Value == null && (p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput))
						p.Value = DBNull.Value;
					cmd.Parameters.Add(p);
				}
			}
			return cmd;
		}

		private static SqlParameter[] SpParameters(SqlConnection connection, SqlTransaction transaction, string spName, object[] parameterValues)
		{
			if (parameterValues == null || parameterValues.Length == 0)
				return new SqlParameter[0];
			if (connection.State != ConnectionState.Open)
				connection.Open();
			using (SqlCommand cmd = new SqlCommand(spName, connection, transaction))
			{
				cmd.CommandType = CommandType.StoredProcedure;
				SqlCommandBuilder.DeriveParameters(cmd);
				var list = new System.Collections.Generic.List<SqlParameter>();
				foreach (SqlParameter p in cmd.Parameters)
					if (p.Direction != ParameterDirection.ReturnValue)
						list.Add(p);
				cmd.Parameters.Clear();
				if (list.Count != parameterValues.Length)
					throw new ArgumentException("Parameter count does not match Parameter Value count.");
				for (int i = 0; i < list.Count; i++)
					list[i].Value = parameterValues[i] ?? DBNull.Value;
				return list.ToArray();
			}
		}

		private static T OnNewConnection<T>(string connectionString, Func<SqlConnection, T> work)
		{
			using (SqlConnection cn = new SqlConnection(connectionString))
			{
				cn.Open();
				return work(cn);
			}
		}

		private static DataSet Fill(SqlCommand cmd)
		{
			DataSet ds = new DataSet();
			using (SqlDataAdapter da = new SqlDataAdapter(cmd))
				da.Fill(ds);
			cmd.Parameters.Clear();
			return ds;
		}

		#region ExecuteNonQuery
		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText)
		{
			return ExecuteNonQuery(connectionString, commandType, commandText, null);
		}
		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			return OnNewConnection(connectionString, cn => ExecuteNonQuery(cn, commandType, commandText, commandParameters));
		}
		public static int ExecuteNonQuery(string connectionString, string spName, params object[] parameterValues)
		{
			return OnNewConnection(connectionString, cn => ExecuteNonQuery(cn, spName, parameterValues));
		}
		public static int ExecuteNonQuery(SqlConnection connection, CommandType commandType, string commandText)
		{
			return ExecuteNonQuery(connection, commandType, commandText, null);
		}
		public static int ExecuteNonQuery(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			return ExecuteNonQuery(connection, null, commandType, commandText, commandParameters);
		}
		public static int ExecuteNonQuery(SqlConnection connection, string spName, params object[] parameterValues)
		{
			return ExecuteNonQuery(connection, null, CommandType.StoredProcedure, spName, SpParameters(connection, null, spName, parameterValues));
		}
		public static int ExecuteNonQuery(SqlTransaction transaction, CommandType commandType, string commandText)
		{
			return ExecuteNonQuery(transaction, commandType, commandText, null);
		}
		public static int ExecuteNonQuery(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			return ExecuteNonQuery(transaction.Connection, transaction, commandType, commandText, commandParameters);
		}
		public static int ExecuteNonQuery(SqlTransaction transaction, string spName, params object[] parameterValues)
		{
			return ExecuteNonQuery(transaction.Connection, transaction, CommandType.StoredProcedure, spName, SpParameters(transaction.Connection, transaction, spName, parameterValues));
		}
		private static int ExecuteNonQuery(SqlConnection connection, SqlTransaction transaction, CommandType commandType, string commandText, SqlParameter[] commandParameters)
		{
			using (SqlCommand cmd = Prepare(connection, transaction, commandType, commandText, commandParameters))
			{
				int val = cmd.ExecuteNonQuery();
				cmd.Parameters.Clear();
				return val;
			}
		}
		#endregion

		#region ExecuteDataset
		public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText)
		{
			return ExecuteDataset(connectionString, commandType, commandText, null);
		}
		public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			return OnNewConnection(connectionString, cn => ExecuteDataset(cn, commandType, commandText, commandParameters));
		}
		public static DataSet ExecuteDataset(string connectionString, string spName, params object[] parameterValues)
		{
			return OnNewConnection(connectionString, cn => ExecuteDataset(cn, spName, parameterValues));
		}
		public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText)
		{
			return ExecuteDataset(connection, commandType, commandText, null);
		}
		public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			using (SqlCommand cmd = Prepare(connection, null, commandType, commandText, commandParameters))
				return Fill(cmd);
		}
		public static DataSet ExecuteDataset(SqlConnection connection, string spName, params object[] parameterValues)
		{
			return ExecuteDataset(connection, CommandType.StoredProcedure, spName, SpParameters(connection, null, spName, parameterValues));
		}
		public static DataSet ExecuteDataset(SqlTransaction transaction, CommandType commandType, string commandText)
		{
			return ExecuteDataset(transaction, commandType, commandText, null);
		}
		public static DataSet ExecuteDataset(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			using (SqlCommand cmd = Prepare(transaction.Connection, transaction, commandType, commandText, commandParameters))
				return Fill(cmd);
		}
		public static DataSet ExecuteDataset(SqlTransaction transaction, string spName, params object[] parameterValues)
		{
			return ExecuteDataset(transaction, CommandType.StoredProcedure, spName, SpParameters(transaction.Connection, transaction, spName, parameterValues));
		}
		#endregion

		#region ExecuteReader
		public static SqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText)
		{
			return ExecuteReader(connectionString, commandType, commandText, null);
		}
		public static SqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			// The reader owns the connection and closes it when it is closed.
			SqlConnection cn = new SqlConnection(connectionString);
			try
			{
				return ExecuteReader(cn, null, commandType, commandText, commandParameters, CommandBehavior.CloseConnection);
			}
			catch
			{
				cn.Dispose();
				throw;
			}
		}
		public static SqlDataReader ExecuteReader(string connectionString, string spName, params object[] parameterValues)
		{
			SqlConnection cn = new SqlConnection(connectionString);
			try
			{
				return ExecuteReader(cn, null, CommandType.StoredProcedure, spName, SpParameters(cn, null, spName, parameterValues), CommandBehavior.CloseConnection);
			}
			catch
			{
				cn.Dispose();
				throw;
			}
		}
		public static SqlDataReader ExecuteReader(SqlConnection connection, CommandType commandType, string commandText)
		{
			return ExecuteReader(connection, commandType, commandText, null);
		}
		public static SqlDataReader ExecuteReader(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			return ExecuteReader(connection, null, commandType, commandText, commandParameters, CommandBehavior.Default);
		}
		public static SqlDataReader ExecuteReader(SqlConnection connection, string spName, params object[] parameterValues)
		{
			return ExecuteReader(connection, null, CommandType.StoredProcedure, spName, SpParameters(connection, null, spName, parameterValues), CommandBehavior.Default);
		}
		public static SqlDataReader ExecuteReader(SqlTransaction transaction, CommandType commandType, string commandText)
		{
			return ExecuteReader(transaction, commandType, commandText, null);
		}
		public static SqlDataReader ExecuteReader(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			return ExecuteReader(transaction.Connection, transaction, commandType, commandText, commandParameters, CommandBehavior.Default);
		}
		public static SqlDataReader ExecuteReader(SqlTransaction transaction, string spName, params object[] parameterValues)
		{
			return ExecuteReader(transaction.Connection, transaction, CommandType.StoredProcedure, spName, SpParameters(transaction.Connection, transaction, spName, parameterValues), CommandBehavior.Default);
		}
		private static SqlDataReader ExecuteReader(SqlConnection connection, SqlTransaction transaction, CommandType commandType, string commandText, SqlParameter[] commandParameters, CommandBehavior behavior)
		{
			SqlCommand cmd = Prepare(connection, transaction, commandType, commandText, commandParameters);
			SqlDataReader reader = cmd.ExecuteReader(behavior);
			cmd.Parameters.Clear();
			return reader;
		}
		#endregion

		#region ExecuteScalar
		public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText)
		{
			return ExecuteScalar(connectionString, commandType, commandText, null);
		}
		public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			return OnNewConnection(connectionString, cn => ExecuteScalar(cn, commandType, commandText, commandParameters));
		}
		public static object ExecuteScalar(string connectionString, string spName, params object[] parameterValues)
		{
			return OnNewConnection(connectionString, cn => ExecuteScalar(cn, spName, parameterValues));
		}
		public static object ExecuteScalar(SqlConnection connection, CommandType commandType, string commandText)
		{
			return ExecuteScalar(connection, commandType, commandText, null);
		}
		public static object ExecuteScalar(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			return ExecuteScalar(connection, null, commandType, commandText, commandParameters);
		}
		public static object ExecuteScalar(SqlConnection connection, string spName, params object[] parameterValues)
		{
			return ExecuteScalar(connection, null, CommandType.StoredProcedure, spName, SpParameters(connection, null, spName, parameterValues));
		}
		public static object ExecuteScalar(SqlTransaction transaction, CommandType commandType, string commandText)
		{
			return ExecuteScalar(transaction, commandType, commandText, null);
		}
		public static object ExecuteScalar(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			return ExecuteScalar(transaction.Connection, transaction, commandType, commandText, commandParameters);
		}
		public static object ExecuteScalar(SqlTransaction transaction, string spName, params object[] parameterValues)
		{
			return ExecuteScalar(transaction.Connection, transaction, CommandType.StoredProcedure, spName, SpParameters(transaction.Connection, transaction, spName, parameterValues));
		}
		private static object ExecuteScalar(SqlConnection connection, SqlTransaction transaction, CommandType commandType, string commandText, SqlParameter[] commandParameters)
		{
			using (SqlCommand cmd = Prepare(connection, transaction, commandType, commandText, commandParameters))
			{
				object val = cmd.ExecuteScalar();
				cmd.Parameters.Clear();
				return val;
			}
		}
		#endregion
	}
}
