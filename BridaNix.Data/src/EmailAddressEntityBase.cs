using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	/// <summary>
	/// Base entity for one row of the EmailAddresses table, in the generated pattern of the other entity
	/// bases: a change flag per column, and Save and query reads on both database paths.
	/// </summary>
	[Serializable]
	public class EmailAddressEntityBase : EntityBase
	{
		#region Public Properties
		
		public static string TableName
		{
			get 
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "EmailAddresses]";
				}
				else
				{
					return Constants.DBPrefix + "EmailAddresses";
				}
			}
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _EmailAddressID;
		public int EmailAddressID
		{
			[DebuggerStepThrough]
			get { return this._EmailAddressID; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._EmailAddressID)
				{
					changeFlag_EmailAddressID = true;
				}
				this._EmailAddressID = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EmailAddressID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Address = string.Empty;
		public string Address
		{
			[DebuggerStepThrough]
			get { return this._Address; }
			[DebuggerStepThrough]
			set 
			{
				if (!changeFlag_Address && value != this._Address)
				{
					changeFlag_Address = true;
				}
				this._Address = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Address;

		#endregion
		
		#region Public Helper Methods
		
		public void ClearChangedFlags()
		{
			changeFlag_EmailAddressID = false;
			changeFlag_Address = false;
		}

		/// <summary>
		/// Fills the parameter collection of a MySqlCommand from CoreLab's 
		/// data provider with the passed MySqlParameter objects.
		/// </summary>
		protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
		{
			if (ps == null) return;
			foreach (CoreLab.MySql.MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}
		
		#endregion
		
		#region SaveAndLoad

		virtual public void Save()
		{
			using (DataLayerImpersonate tempObject = new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					Save_SQL();
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					Save_MySQLDirect();
				}
				ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			if (this.IsNewRow)
			{
				SqlDataReader reader = 
					Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
					"insert into " + TableName + " ([Address]) values (@Address); " + 
					" select Scope_Identity() as EmailAddressID;",
					new SqlParameter("@Address", Address));

				try
				{
					reader.Read();
					this.EmailAddressID = int.Parse(reader["EmailAddressID"].ToString());
				}
				finally 
				{
						if (reader != null) reader.Dispose();
				}

				this.IsNewRow = false;
			}
			else
			{
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
					"update " + TableName + " set [Address]=@Address where [EmailAddressID] = @EmailAddressID", 
					new SqlParameter("@Address", Address),
					new SqlParameter("@EmailAddressID", EmailAddressID));
			}
		}

		protected void Save_MySQLDirect()
		{
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			try 
			{
				if (this.IsNewRow)
				{
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();

						cmd = new CoreLab.MySql.MySqlCommand("insert into " + TableName + " (Address) values (@Address)", conn);
						cmd.CommandType = CommandType.Text;

						cmd.Parameters.Add("@Address", Address);
						cmd.ExecuteNonQuery();
						this.EmailAddressID = Convert.ToInt32(cmd.InsertId);
					}

					this.IsNewRow = false;
				}
				else
				{
					conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();

					cmd = new CoreLab.MySql.MySqlCommand("update " + TableName + " set Address=@Address where EmailAddressID = @EmailAddressID", conn);
					cmd.CommandType = CommandType.Text;


					cmd.Parameters.Add("@EmailAddressID", EmailAddressID);
					cmd.Parameters.Add("@Address", Address);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}
		}

		public void FillRow(IDataReader reader)
		{
			object oValue;
			oValue = reader["EmailAddressID"];
			if (oValue == DBNull.Value)
			{
				this.EmailAddressID = 0;
			}
			else
			{
				this.EmailAddressID = Convert.ToInt32(oValue);
			}
			oValue = reader["Address"];
			if (oValue == DBNull.Value)
			{
				this.Address = string.Empty;
			}
			else
			{
				this.Address = oValue.ToString();
			}

			this.IsNewRow = false;
			this.ClearChangedFlags();
		}

		#endregion

		#region Get Methods
		
		#region Get List Methods
		
		public static List<EmailAddressEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<EmailAddressEntity> rtnList = new List<EmailAddressEntity>();

			using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					EmailAddressEntity temp = new EmailAddressEntity();
					temp.FillRow(reader);
					foreach(string ex in extras)
					{
						temp.htExtras[ex] = reader[ex];
					}
					rtnList.Add(temp);
				}
			}
			return rtnList;
		}
		
		public static List<EmailAddressEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<EmailAddressEntity> rtnList = new List<EmailAddressEntity>();

			// convert SQL params to MySQL params and convert query to MySQL syntax
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
				
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;

			try 
			{
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

				cmd = new CoreLab.MySql.MySqlCommand(converted.query, conn);
				cmd.CommandType = CommandType.Text;

				FillMySQLParams(cmd, converted.parameters);

				reader = cmd.ExecuteReader();

				while (reader.Read())
				{
					EmailAddressEntity temp = new EmailAddressEntity();
					temp.FillRow(reader);
					foreach(string ex in extras)
					{
						temp.htExtras[ex] = reader[ex];
					}
					rtnList.Add(temp);
				}
			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}
			return rtnList;
		}
		
		#endregion
		
		#region Get Item Methods
		
		public static EmailAddressEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<EmailAddressEntity> tempList = new List<EmailAddressEntity>();
			using (DataLayerImpersonate tempObject = new DataLayerImpersonate()) 
			{
				switch(DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						tempList = GetListFromQuery_SQL(query, new string[]{}, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						tempList = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
						break;
				}
			}
			if (tempList.Count == 0) return null;
			return tempList[0];
		}
		#endregion
		#endregion

		#region Protected Members

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		#endregion
	}
}
