// Stand-in for CoreLab.MySql.MySqlConnection of the CoreLab MySQL provider, which no registry serves.
// A DbConnection that hands every call on to MySqlConnector's connection, after translating the
// connection string that the data layer builds into MySqlConnector's keywords.
using System;
using System.Data;
using System.Data.Common;

namespace CoreLab.MySql
{
	public class MySqlConnection : DbConnection
	{
		internal readonly MySqlConnector.MySqlConnection Inner = new MySqlConnector.MySqlConnection();
		string connectionString = "";

		public MySqlConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public override string ConnectionString
		{
			get { return connectionString; }
			set
			{
				connectionString = value ?? "";
				Inner.ConnectionString = Translate(connectionString);
			}
		}

		// The data layer writes "SERVER=..;PORT=..;DATABASE=..;USER=..;PASSWORD=..[;UNICODE=true]".
		// MySqlConnector always talks utf8mb4, so UNICODE has no counterpart and is dropped. Zero
		// dates read back as DateTime.MinValue, the value the entities treat as "no date".
		static string Translate(string value)
		{
			DbConnectionStringBuilder source = new DbConnectionStringBuilder();
			source.ConnectionString = value;
			MySqlConnector.MySqlConnectionStringBuilder target = new MySqlConnector.MySqlConnectionStringBuilder();
			foreach (string key in source.Keys)
			{
				if (string.Equals(key, "unicode", StringComparison.OrdinalIgnoreCase))
					continue;
				target[key] = source[key];
			}
			target.ConvertZeroDateTime = true;
			return target.ConnectionString;
		}

		public override string Database { get { return Inner.Database; } }
		public override string DataSource { get { return Inner.DataSource; } }
		public override string ServerVersion { get { return Inner.ServerVersion; } }
		public override ConnectionState State { get { return Inner.State; } }

		public override void Open()
		{
			Inner.Open();
		}

		public override void Close()
		{
			Inner.Close();
		}

		public override void ChangeDatabase(string databaseName)
		{
			Inner.ChangeDatabase(databaseName);
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return Inner.BeginTransaction(isolationLevel);
		}

		protected override DbCommand CreateDbCommand()
		{
			return new MySqlCommand("", this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Inner.Dispose();
			base.Dispose(disposing);
		}
	}
}
