// Stand-in for CoreLab.MySql.MySqlCommand of the CoreLab MySQL provider, which no registry serves.
// A DbCommand that hands every call on to MySqlConnector's command; the parameters the caller added
// are handed over just before each execution.
using System;
using System.Data;
using System.Data.Common;

namespace CoreLab.MySql
{
	public class MySqlCommand : DbCommand
	{
		readonly MySqlConnector.MySqlCommand inner = new MySqlConnector.MySqlCommand();
		readonly MySqlParameterCollection parameters = new MySqlParameterCollection();
		MySqlConnection connection;

		public MySqlCommand()
		{
		}

		public MySqlCommand(string commandText, MySqlConnection connection)
		{
			inner.CommandText = commandText;
			Connection = connection;
		}

		public override string CommandText
		{
			get { return inner.CommandText; }
			set { inner.CommandText = value; }
		}

		public override int CommandTimeout
		{
			get { return inner.CommandTimeout; }
			set { inner.CommandTimeout = value; }
		}

		public override CommandType CommandType
		{
			get { return inner.CommandType; }
			set { inner.CommandType = value; }
		}

		public override UpdateRowSource UpdatedRowSource
		{
			get { return inner.UpdatedRowSource; }
			set { inner.UpdatedRowSource = value; }
		}

		public override bool DesignTimeVisible { get; set; }

		public new MySqlConnection Connection
		{
			get { return connection; }
			set
			{
				connection = value;
				inner.Connection = value == null ? null : value.Inner;
			}
		}

		protected override DbConnection DbConnection
		{
			get { return Connection; }
			set { Connection = (MySqlConnection)value; }
		}

		public new MySqlParameterCollection Parameters { get { return parameters; } }

		protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

		protected override DbTransaction DbTransaction
		{
			get { return inner.Transaction; }
			set { inner.Transaction = (MySqlConnector.MySqlTransaction)value; }
		}

		/// <summary>The AUTO_INCREMENT value that the last insert of this command made.</summary>
		public long InsertId { get { return inner.LastInsertedId; } }

		void HandOverParameters()
		{
			inner.Parameters.Clear();
			foreach (MySqlParameter p in parameters)
				inner.Parameters.Add(p.Inner);
		}

		public override int ExecuteNonQuery()
		{
			HandOverParameters();
			return inner.ExecuteNonQuery();
		}

		public override object ExecuteScalar()
		{
			HandOverParameters();
			return inner.ExecuteScalar();
		}

		public new MySqlDataReader ExecuteReader()
		{
			return ExecuteReader(CommandBehavior.Default);
		}

		public new MySqlDataReader ExecuteReader(CommandBehavior behavior)
		{
			HandOverParameters();
			return new MySqlDataReader(inner.ExecuteReader(behavior));
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return ExecuteReader(behavior);
		}

		protected override DbParameter CreateDbParameter()
		{
			return new MySqlParameter();
		}

		public override void Prepare()
		{
			HandOverParameters();
			inner.Prepare();
		}

		public override void Cancel()
		{
			inner.Cancel();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				inner.Dispose();
			base.Dispose(disposing);
		}
	}
}
