/*
 * Maps one row of the RebalanceRules table to an entity and moves it to and from SQL Server or
 * MySQL, choosing the path from DataLayerGenerator_Settings on each call. Property setters raise a
 * per-column change flag when the new value differs from the old one. Load, FillRow and a
 * completed Save clear those flags, and Clear resets every column, then the flags, then marks the
 * row as new. IsNewRow decides whether Save inserts the row and reads back the generated key, or
 * updates it by RebalanceRuleID; FillRow sets it false so loaded rows are updated. The static
 * readers build entities row by row through FillRow and can copy extra result columns into a
 * case-insensitive custom-field dictionary, while GetListByRange pages either with a ranged query
 * plus a count or by slicing one full ordered result.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Diagnostics;
using Microsoft.ApplicationBlocks.Data;
using EvbeDex.Events;
using EvbeDex.Common;
using EvbeDex.Web;
using CoreLab.MySql;
namespace BridaNix.Data
{
	/// <summary>
	/// Holds one rule row together with its change flags and custom fields; the static readers and
	/// Get create RebalanceRuleEntity instances, so every list or item returned here is of that
	/// type.
	/// </summary>
	[Serializable]
	public class RebalanceRuleEntityBase : EntityBase
	{
		public const int DBNOKEY = 0;

		#region Member Variables
		/// <summary>
		/// Starts true so a freshly constructed entity inserts on its first Save; FillRow and a
		/// successful insert set it false, and Clear sets it back to true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _RebalanceRuleID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _RuleName = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _DepartmentID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _GroupID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IncludeAllUsersInGroup;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime? _DateLastRunUTC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? _HoldSecondsCompose;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? _HoldSecondsTicketRead;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? _HoldSecondsTicketAssigned;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? _HoldSecondsPinnedTicket;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? _ExecuteOnIntervalSeconds;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _ExecuteOnAgentActivate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _ExecuteOnAgentDeactivate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime? _ExecuteAtTimeUTC1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime? _ExecuteAtTimeUTC2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime? _ExecuteAtTimeUTC3;
		/// <summary>
		/// Extra values keyed by column name, filled by the list readers from their extras array;
		/// StringComparer.OrdinalIgnoreCase makes "GroupName" and "groupname" the same key.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		#endregion

		#region Table Definition
		public static string TableName
		{
			get
			{
				// The SQL Server form is schema-qualified and bracketed, so with a prefix of P_ it
				// reads [dbo].[P_RebalanceRules]; any other engine gets the bare P_RebalanceRules,
				// which MySQL accepts without brackets.
				if(DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "RebalanceRules]";
				else
					return Constants.DBPrefix + "RebalanceRules";
			}
		}

		#region PrimaryKey
		public int RebalanceRuleID
		{
			[DebuggerStepThrough]
			get { return _RebalanceRuleID; }
			[DebuggerStepThrough]
			set
			{
				// The key gets a change flag like any column; after an insert the new id is
				// assigned here and Save then clears the flag again.
				if(value != _RebalanceRuleID)
				{
					changeFlag_RebalanceRuleID = true;
				}
				_RebalanceRuleID = value;
			}
		} 
		#endregion

		#region Columns
		public string RuleName
		{
			[DebuggerStepThrough]
			get { return _RuleName; }
			[DebuggerStepThrough]
			set
			{
				// Once the flag is set it stays set, so skipping the comparison when already
				// flagged gives the same result as the other setters; a later change back to the
				// old text still leaves the flag on.
				if(!this.changeFlag_RuleName && value != _RuleName)
				{
					changeFlag_RuleName = true;
				}
				_RuleName = value;
			}
		}

		public int DepartmentID
		{
			[DebuggerStepThrough]
			get { return _DepartmentID; }
			[DebuggerStepThrough]
			set
			{
				if(value != _DepartmentID)
				{
					changeFlag_DepartmentID = true;
				}
				_DepartmentID = value;
			}
		}

		public int GroupID
		{
			[DebuggerStepThrough]
			get { return _GroupID; }
			[DebuggerStepThrough]
			set
			{
				if(value != _GroupID)
				{
					changeFlag_GroupID = true;
				}
				_GroupID = value;
			}
		}

		public bool IncludeAllUsersInGroup
		{
			[DebuggerStepThrough]
			get { return _IncludeAllUsersInGroup; }
			[DebuggerStepThrough]
			set
			{
				if(value != _IncludeAllUsersInGroup)
				{
					changeFlag_IncludeAllUsersInGroup = true;
				}
				_IncludeAllUsersInGroup = value;
			}
		}

		public DateTime? DateLastRunUTC
		{
			[DebuggerStepThrough]
			get { return _DateLastRunUTC; }
			[DebuggerStepThrough]
			set
			{
				// Three cases raise the flag: null to a value, a value to null, or two values that
				// differ. DateTime.Equals compares ticks only, so two equal instants with
				// different Kind count as unchanged.
				if((value != null && _DateLastRunUTC == null) || (value == null && _DateLastRunUTC != null) || (value != null && _DateLastRunUTC != null && !value.Value.Equals(_DateLastRunUTC.Value)))
				{
					changeFlag_DateLastRunUTC = true;
				}
				_DateLastRunUTC = value;
			}
		}

		public int? HoldSecondsCompose
		{
			[DebuggerStepThrough]
			get { return _HoldSecondsCompose; }
			[DebuggerStepThrough]
			set
			{
				// GetValueOrDefault alone would treat null and 0 as equal, so the two null tests
				// catch that case. Example: old null, new 0 gives 0 != 0 false, but value != null
				// and old == null is true, so the flag is set; old 5, new 5 sets nothing.
				if(value.GetValueOrDefault() != _HoldSecondsCompose.GetValueOrDefault() || value == null && _HoldSecondsCompose != null || value != null && _HoldSecondsCompose == null)
				{
					changeFlag_HoldSecondsCompose = true;
				}
				_HoldSecondsCompose = value;
			}
		}

		public int? HoldSecondsTicketRead
		{
			[DebuggerStepThrough]
			get { return _HoldSecondsTicketRead; }
			[DebuggerStepThrough]
			set
			{
				if(value.GetValueOrDefault() != _HoldSecondsTicketRead.GetValueOrDefault() || value == null && _HoldSecondsTicketRead != null || value != null && _HoldSecondsTicketRead == null)
				{
					changeFlag_HoldSecondsTicketRead = true;
				}
				_HoldSecondsTicketRead = value;
			}
		}

		public int? HoldSecondsTicketAssigned
		{
			[DebuggerStepThrough]
			get { return _HoldSecondsTicketAssigned; }
			[DebuggerStepThrough]
			set
			{
				if(value.GetValueOrDefault() != _HoldSecondsTicketAssigned.GetValueOrDefault() || value == null && _HoldSecondsTicketAssigned != null || value != null && _HoldSecondsTicketAssigned == null)
				{
					changeFlag_HoldSecondsTicketAssigned = true;
				}
				_HoldSecondsTicketAssigned = value;
			}
		}

		public int? HoldSecondsPinnedTicket
		{
			[DebuggerStepThrough]
			get { return _HoldSecondsPinnedTicket; }
			[DebuggerStepThrough]
			set
			{
				if(value.GetValueOrDefault() != _HoldSecondsPinnedTicket.GetValueOrDefault() || value == null && _HoldSecondsPinnedTicket != null || value != null && _HoldSecondsPinnedTicket == null)
				{
					changeFlag_HoldSecondsPinnedTicket = true;
				}
				_HoldSecondsPinnedTicket = value;
			}
		}

		public int? ExecuteOnIntervalSeconds
		{
			[DebuggerStepThrough]
			get { return _ExecuteOnIntervalSeconds; }
			[DebuggerStepThrough]
			set
			{
				if(value.GetValueOrDefault() != _ExecuteOnIntervalSeconds.GetValueOrDefault() || value == null && _ExecuteOnIntervalSeconds != null || value != null && _ExecuteOnIntervalSeconds == null)
				{
					changeFlag_ExecuteOnIntervalSeconds = true;
				}
				_ExecuteOnIntervalSeconds = value;
			}
		}

		public bool ExecuteOnAgentActivate
		{
			[DebuggerStepThrough]
			get { return _ExecuteOnAgentActivate; }
			[DebuggerStepThrough]
			set
			{
				if(value != _ExecuteOnAgentActivate)
				{
					changeFlag_ExecuteOnAgentActivate = true;
				}
				_ExecuteOnAgentActivate = value;
			}
		}

		public bool ExecuteOnAgentDeactivate
		{
			[DebuggerStepThrough]
			get { return _ExecuteOnAgentDeactivate; }
			[DebuggerStepThrough]
			set
			{
				if(value != _ExecuteOnAgentDeactivate)
				{
					changeFlag_ExecuteOnAgentDeactivate = true;
				}
				_ExecuteOnAgentDeactivate = value;
			}
		}

		public DateTime? ExecuteAtTimeUTC1
		{
			[DebuggerStepThrough]
			get { return _ExecuteAtTimeUTC1; }
			[DebuggerStepThrough]
			set
			{
				if((value != null && _ExecuteAtTimeUTC1 == null) || (value == null && _ExecuteAtTimeUTC1 != null) || (value != null && _ExecuteAtTimeUTC1 != null && !value.Value.Equals(_ExecuteAtTimeUTC1.Value)))
				{
					changeFlag_ExecuteAtTimeUTC1 = true;
				}
				_ExecuteAtTimeUTC1 = value;
			}
		}

		public DateTime? ExecuteAtTimeUTC2
		{
			[DebuggerStepThrough]
			get { return _ExecuteAtTimeUTC2; }
			[DebuggerStepThrough]
			set
			{
				if((value != null && _ExecuteAtTimeUTC2 == null) || (value == null && _ExecuteAtTimeUTC2 != null) || (value != null && _ExecuteAtTimeUTC2 != null && !value.Value.Equals(_ExecuteAtTimeUTC2.Value)))
				{
					changeFlag_ExecuteAtTimeUTC2 = true;
				}
				_ExecuteAtTimeUTC2 = value;
			}
		}

		public DateTime? ExecuteAtTimeUTC3
		{
			[DebuggerStepThrough]
			get { return _ExecuteAtTimeUTC3; }
			[DebuggerStepThrough]
			set
			{
				if((value != null && _ExecuteAtTimeUTC3 == null) || (value == null && _ExecuteAtTimeUTC3 != null) || (value != null && _ExecuteAtTimeUTC3 != null && !value.Value.Equals(_ExecuteAtTimeUTC3.Value)))
				{
					changeFlag_ExecuteAtTimeUTC3 = true;
				}
				_ExecuteAtTimeUTC3 = value;
			}
		}

		#endregion
		#endregion

		#region Change Tracking
		/// <summary>
		/// One flag per column, set by the setters and reset by ClearChangedFlags; they describe
		/// changes made since the last load, fill, save or clear.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_RebalanceRuleID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_RuleName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DepartmentID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_GroupID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IncludeAllUsersInGroup;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateLastRunUTC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_HoldSecondsCompose;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_HoldSecondsTicketRead;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_HoldSecondsTicketAssigned;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_HoldSecondsPinnedTicket;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ExecuteOnIntervalSeconds;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ExecuteOnAgentActivate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ExecuteOnAgentDeactivate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ExecuteAtTimeUTC1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ExecuteAtTimeUTC2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ExecuteAtTimeUTC3;

		/// <summary>
		/// Emits all 16 columns in table order, each bracketed, optionally qualified: passing "r"
		/// gives "r.[RebalanceRuleID],r.[RuleName],..." while null or "" gives
		/// "[RebalanceRuleID],[RuleName],...".
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format(
@"{0}[RebalanceRuleID],{0}[RuleName],{0}[DepartmentID],{0}[GroupID],{0}[IncludeAllUsersInGroup],{0}[DateLastRunUTC],{0}[HoldSecondsCompose],{0}[HoldSecondsTicketRead],{0}[HoldSecondsTicketAssigned],{0}[HoldSecondsPinnedTicket],{0}[ExecuteOnIntervalSeconds],{0}[ExecuteOnAgentActivate],{0}[ExecuteOnAgentDeactivate],{0}[ExecuteAtTimeUTC1],{0}[ExecuteAtTimeUTC2],{0}[ExecuteAtTimeUTC3]",
			string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
		#endregion

		#region Custom Fields
		public object GetCustomField(string fieldName)
		{
			// TryGetValue leaves ret at null when the name is absent, so a missing field and a
			// field stored as null both read back as null; a null fieldName throws
			// ArgumentNullException from the dictionary.
			object ret;
			htExtras.TryGetValue(fieldName, out ret);
			return ret;
		}

		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer overwrites an existing entry with the same name, ignoring case, instead
			// of throwing as Add would.
			htExtras[fieldName] = fieldValue;
		}
		#endregion

		/// <summary>
		/// Does not touch htExtras, so custom fields survive a Clear.
		/// </summary>
		public void Clear()
		{
			// Assigning through the setters raises change flags for any column that differed,
			// which is why ClearChangedFlags must run after all the assignments and not before.
			this.RebalanceRuleID = 0;
			this.RuleName = string.Empty;
			this.DepartmentID = 0;
			this.GroupID = 0;
			this.IncludeAllUsersInGroup = false;
			this.DateLastRunUTC = null;
			this.HoldSecondsCompose = null;
			this.HoldSecondsTicketRead = null;
			this.HoldSecondsTicketAssigned = null;
			this.HoldSecondsPinnedTicket = null;
			this.ExecuteOnIntervalSeconds = null;
			this.ExecuteOnAgentActivate = false;
			this.ExecuteOnAgentDeactivate = false;
			this.ExecuteAtTimeUTC1 = null;
			this.ExecuteAtTimeUTC2 = null;
			this.ExecuteAtTimeUTC3 = null;
			ClearChangedFlags();
			// Marks the entity new, so the next Save inserts instead of updating; Load calls Clear
			// before FillRow, which sets this back to false.
			this.IsNewRow = true;
		}
        
		/// <summary>
		/// Resets every flag without touching the values; called after a save, a load and each
		/// FillRow.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_RebalanceRuleID = false;
			changeFlag_RuleName = false;
			changeFlag_DepartmentID = false;
			changeFlag_GroupID = false;
			changeFlag_IncludeAllUsersInGroup = false;
			changeFlag_DateLastRunUTC = false;
			changeFlag_HoldSecondsCompose = false;
			changeFlag_HoldSecondsTicketRead = false;
			changeFlag_HoldSecondsTicketAssigned = false;
			changeFlag_HoldSecondsPinnedTicket = false;
			changeFlag_ExecuteOnIntervalSeconds = false;
			changeFlag_ExecuteOnAgentActivate = false;
			changeFlag_ExecuteOnAgentDeactivate = false;
			changeFlag_ExecuteAtTimeUTC1 = false;
			changeFlag_ExecuteAtTimeUTC2 = false;
			changeFlag_ExecuteAtTimeUTC3 = false;
		}

		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null params array means no parameters are added; otherwise they are added in the
			// order given.
			if(ps == null)
				return;
			foreach(MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}

		#region Method - Delete
		protected static void Delete(int RebalanceRuleID_In)
		{
			// Removes the row whose key matches, passing the id as a parameter instead of splicing
			// it into the SQL text; the in-memory entity is left unchanged.
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where RebalanceRuleID=@rebalanceruleid", new SqlParameter("@rebalanceruleid", RebalanceRuleID_In));
		}
		#endregion

		#region Method - Save
		public virtual void Save()
		{
			// The impersonation scope wraps the database call and the flag reset, and is disposed
			// even if the save throws.
			using(new DataLayerImpersonate())
			{
				// There is no default branch, so for any other database type no statement runs,
				// yet the flags below are still cleared.
				switch(DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						Save_SQL();
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						Save_MySQLDirect();
						break;
				}
				// Reached only when the save did not throw, so a failed save leaves the change
				// flags as they were.
				ClearChangedFlags();
			}
		}

		#region Method - Save_SQL
		protected void Save_SQL()
		{
			// Every column except the key is written in both branches, whatever the change flags
			// say.
			if(IsNewRow)
			{
				// Nullable columns are sent as DBNull.Value when empty, because SqlClient does not
				// send a parameter whose Value is plain null as SQL NULL. The insert and
				// Scope_Identity run in one batch, so the reader's first row carries the key
				// generated by this insert in this scope.
				SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([RuleName], [DepartmentID], [GroupID], [IncludeAllUsersInGroup], [DateLastRunUTC], [HoldSecondsCompose], [HoldSecondsTicketRead], [HoldSecondsTicketAssigned], [HoldSecondsPinnedTicket], [ExecuteOnIntervalSeconds], [ExecuteOnAgentActivate], [ExecuteOnAgentDeactivate], [ExecuteAtTimeUTC1], [ExecuteAtTimeUTC2], [ExecuteAtTimeUTC3]) values (@RuleName, @DepartmentID, @GroupID, @IncludeAllUsersInGroup, @DateLastRunUTC, @HoldSecondsCompose, @HoldSecondsTicketRead, @HoldSecondsTicketAssigned, @HoldSecondsPinnedTicket, @ExecuteOnIntervalSeconds, @ExecuteOnAgentActivate, @ExecuteOnAgentDeactivate, @ExecuteAtTimeUTC1, @ExecuteAtTimeUTC2, @ExecuteAtTimeUTC3);  select Scope_Identity() as RebalanceRuleID;", new SqlParameter("@RuleName", RuleName), new SqlParameter("@DepartmentID", DepartmentID), new SqlParameter("@GroupID", GroupID), new SqlParameter("@IncludeAllUsersInGroup", IncludeAllUsersInGroup), DateLastRunUTC == null ? new SqlParameter("@DateLastRunUTC", DBNull.Value) : new SqlParameter("@DateLastRunUTC", DateLastRunUTC), HoldSecondsCompose == null ? new SqlParameter("@HoldSecondsCompose", DBNull.Value) : new SqlParameter("@HoldSecondsCompose", HoldSecondsCompose), HoldSecondsTicketRead == null ? new SqlParameter("@HoldSecondsTicketRead", DBNull.Value) : new SqlParameter("@HoldSecondsTicketRead", HoldSecondsTicketRead), HoldSecondsTicketAssigned == null ? new SqlParameter("@HoldSecondsTicketAssigned", DBNull.Value) : new SqlParameter("@HoldSecondsTicketAssigned", HoldSecondsTicketAssigned), HoldSecondsPinnedTicket == null ? new SqlParameter("@HoldSecondsPinnedTicket", DBNull.Value) : new SqlParameter("@HoldSecondsPinnedTicket", HoldSecondsPinnedTicket), ExecuteOnIntervalSeconds == null ? new SqlParameter("@ExecuteOnIntervalSeconds", DBNull.Value) : new SqlParameter("@ExecuteOnIntervalSeconds", ExecuteOnIntervalSeconds), new SqlParameter("@ExecuteOnAgentActivate", ExecuteOnAgentActivate), new SqlParameter("@ExecuteOnAgentDeactivate", ExecuteOnAgentDeactivate), ExecuteAtTimeUTC1 == null ? new SqlParameter("@ExecuteAtTimeUTC1", DBNull.Value) : new SqlParameter("@ExecuteAtTimeUTC1", ExecuteAtTimeUTC1), ExecuteAtTimeUTC2 == null ? new SqlParameter("@ExecuteAtTimeUTC2", DBNull.Value) : new SqlParameter("@ExecuteAtTimeUTC2", ExecuteAtTimeUTC2), ExecuteAtTimeUTC3 == null ? new SqlParameter("@ExecuteAtTimeUTC3", DBNull.Value) : new SqlParameter("@ExecuteAtTimeUTC3", ExecuteAtTimeUTC3));
				try
				{
					// Reads the single row of the select; Scope_Identity comes back as a numeric
					// value, so it goes through ToString and int.Parse, turning 42 into "42" and
					// then 42.
					rdr.Read();
					this.RebalanceRuleID = int.Parse(rdr["RebalanceRuleID"].ToString());
				}
				finally { if(rdr != null)rdr.Dispose(); }
				// Set only after the key has been read, so if the insert or the read throws, the
				// entity stays new and a retry inserts again.
				IsNewRow = false;
			}
			else
			{
				// Updates by the current RebalanceRuleID; if no row has that id the statement
				// changes nothing and no error is raised here.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [RuleName]=@RuleName, [DepartmentID]=@DepartmentID, [GroupID]=@GroupID, [IncludeAllUsersInGroup]=@IncludeAllUsersInGroup, [DateLastRunUTC]=@DateLastRunUTC, [HoldSecondsCompose]=@HoldSecondsCompose, [HoldSecondsTicketRead]=@HoldSecondsTicketRead, [HoldSecondsTicketAssigned]=@HoldSecondsTicketAssigned, [HoldSecondsPinnedTicket]=@HoldSecondsPinnedTicket, [ExecuteOnIntervalSeconds]=@ExecuteOnIntervalSeconds, [ExecuteOnAgentActivate]=@ExecuteOnAgentActivate, [ExecuteOnAgentDeactivate]=@ExecuteOnAgentDeactivate, [ExecuteAtTimeUTC1]=@ExecuteAtTimeUTC1, [ExecuteAtTimeUTC2]=@ExecuteAtTimeUTC2, [ExecuteAtTimeUTC3]=@ExecuteAtTimeUTC3 where [RebalanceRuleID] = @RebalanceRuleID", new SqlParameter("@RuleName", RuleName), new SqlParameter("@DepartmentID", DepartmentID), new SqlParameter("@GroupID", GroupID), new SqlParameter("@IncludeAllUsersInGroup", IncludeAllUsersInGroup), DateLastRunUTC == null ? new SqlParameter("@DateLastRunUTC", DBNull.Value) : new SqlParameter("@DateLastRunUTC", DateLastRunUTC), HoldSecondsCompose == null ? new SqlParameter("@HoldSecondsCompose", DBNull.Value) : new SqlParameter("@HoldSecondsCompose", HoldSecondsCompose), HoldSecondsTicketRead == null ? new SqlParameter("@HoldSecondsTicketRead", DBNull.Value) : new SqlParameter("@HoldSecondsTicketRead", HoldSecondsTicketRead), HoldSecondsTicketAssigned == null ? new SqlParameter("@HoldSecondsTicketAssigned", DBNull.Value) : new SqlParameter("@HoldSecondsTicketAssigned", HoldSecondsTicketAssigned), HoldSecondsPinnedTicket == null ? new SqlParameter("@HoldSecondsPinnedTicket", DBNull.Value) : new SqlParameter("@HoldSecondsPinnedTicket", HoldSecondsPinnedTicket), ExecuteOnIntervalSeconds == null ? new SqlParameter("@ExecuteOnIntervalSeconds", DBNull.Value) : new SqlParameter("@ExecuteOnIntervalSeconds", ExecuteOnIntervalSeconds), new SqlParameter("@ExecuteOnAgentActivate", ExecuteOnAgentActivate), new SqlParameter("@ExecuteOnAgentDeactivate", ExecuteOnAgentDeactivate), ExecuteAtTimeUTC1 == null ? new SqlParameter("@ExecuteAtTimeUTC1", DBNull.Value) : new SqlParameter("@ExecuteAtTimeUTC1", ExecuteAtTimeUTC1), ExecuteAtTimeUTC2 == null ? new SqlParameter("@ExecuteAtTimeUTC2", DBNull.Value) : new SqlParameter("@ExecuteAtTimeUTC2", ExecuteAtTimeUTC2), ExecuteAtTimeUTC3 == null ? new SqlParameter("@ExecuteAtTimeUTC3", DBNull.Value) : new SqlParameter("@ExecuteAtTimeUTC3", ExecuteAtTimeUTC3), new SqlParameter("@RebalanceRuleID", RebalanceRuleID));
			}
		}
		#endregion

		#region Method - Save_MySQLDirect
		protected void Save_MySQLDirect()
		{
			// Declared outside the try so the finally block can dispose whichever of them was
			// created before a failure.
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try
			{
				if(IsNewRow)
				{
					#region Insert
					// The insert and the read of its generated id happen inside one lock on a
					// shared settings object, so no other save holding that lock runs between them
					// within this process.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand(
@"insert into " + TableName + @" (RuleName, DepartmentID, GroupID, IncludeAllUsersInGroup, DateLastRunUTC, HoldSecondsCompose, HoldSecondsTicketRead, HoldSecondsTicketAssigned, HoldSecondsPinnedTicket, ExecuteOnIntervalSeconds, ExecuteOnAgentActivate, ExecuteOnAgentDeactivate, ExecuteAtTimeUTC1, ExecuteAtTimeUTC2, ExecuteAtTimeUTC3) values (@RuleName, @DepartmentID, @GroupID, @IncludeAllUsersInGroup, @DateLastRunUTC, @HoldSecondsCompose, @HoldSecondsTicketRead, @HoldSecondsTicketAssigned, @HoldSecondsPinnedTicket, @ExecuteOnIntervalSeconds, @ExecuteOnAgentActivate, @ExecuteOnAgentDeactivate, @ExecuteAtTimeUTC1, @ExecuteAtTimeUTC2, @ExecuteAtTimeUTC3)", conn);
						cmd.CommandType=CommandType.Text;
						cmd.Parameters.Add("@RuleName", RuleName);
						cmd.Parameters.Add("@DepartmentID", DepartmentID);
						cmd.Parameters.Add("@GroupID", GroupID);
						// Booleans go to MySQL as 1 or 0; FillRow turns them back into bool with
						// Convert.ToBoolean.
						cmd.Parameters.Add("@IncludeAllUsersInGroup", IncludeAllUsersInGroup ? 1 : 0);
						// Each nullable column is sent as DBNull.Value when it has no value, so
						// the database stores NULL rather than a default.
						if(this.DateLastRunUTC == null)
							cmd.Parameters.Add("@DateLastRunUTC", DBNull.Value);
						else
							cmd.Parameters.Add("@DateLastRunUTC", DateLastRunUTC);
						if(this.HoldSecondsCompose == null)
							cmd.Parameters.Add("@HoldSecondsCompose", DBNull.Value);
						else
							cmd.Parameters.Add("@HoldSecondsCompose", HoldSecondsCompose);
						if(this.HoldSecondsTicketRead == null)
							cmd.Parameters.Add("@HoldSecondsTicketRead", DBNull.Value);
						else
							cmd.Parameters.Add("@HoldSecondsTicketRead", HoldSecondsTicketRead);
						if(this.HoldSecondsTicketAssigned == null)
							cmd.Parameters.Add("@HoldSecondsTicketAssigned", DBNull.Value);
						else
							cmd.Parameters.Add("@HoldSecondsTicketAssigned", HoldSecondsTicketAssigned);
						if(this.HoldSecondsPinnedTicket == null)
							cmd.Parameters.Add("@HoldSecondsPinnedTicket", DBNull.Value);
						else
							cmd.Parameters.Add("@HoldSecondsPinnedTicket", HoldSecondsPinnedTicket);
						if(this.ExecuteOnIntervalSeconds == null)
							cmd.Parameters.Add("@ExecuteOnIntervalSeconds", DBNull.Value);
						else
							cmd.Parameters.Add("@ExecuteOnIntervalSeconds", ExecuteOnIntervalSeconds);
						cmd.Parameters.Add("@ExecuteOnAgentActivate", ExecuteOnAgentActivate ? 1 : 0);
						cmd.Parameters.Add("@ExecuteOnAgentDeactivate", ExecuteOnAgentDeactivate ? 1 : 0);
						if(this.ExecuteAtTimeUTC1 == null)
							cmd.Parameters.Add("@ExecuteAtTimeUTC1", DBNull.Value);
						else
							cmd.Parameters.Add("@ExecuteAtTimeUTC1", ExecuteAtTimeUTC1);
						if(this.ExecuteAtTimeUTC2 == null)
							cmd.Parameters.Add("@ExecuteAtTimeUTC2", DBNull.Value);
						else
							cmd.Parameters.Add("@ExecuteAtTimeUTC2", ExecuteAtTimeUTC2);
						if(this.ExecuteAtTimeUTC3 == null)
							cmd.Parameters.Add("@ExecuteAtTimeUTC3", DBNull.Value);
						else
							cmd.Parameters.Add("@ExecuteAtTimeUTC3", ExecuteAtTimeUTC3);
						cmd.ExecuteNonQuery();
						// InsertId is the id the server generated for this insert, read from the
						// same command, and converted to int for the key.
						this.RebalanceRuleID = Convert.ToInt32(cmd.InsertId);
					}
					// Marked as existing only after the insert returned its id; a failure before
					// this line leaves the entity new.
					IsNewRow = false;
					#endregion
				}
				else
				{
					#region Update
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand(
@"update " + TableName + @" set RuleName=@RuleName, DepartmentID=@DepartmentID, GroupID=@GroupID, IncludeAllUsersInGroup=@IncludeAllUsersInGroup, DateLastRunUTC=@DateLastRunUTC, HoldSecondsCompose=@HoldSecondsCompose, HoldSecondsTicketRead=@HoldSecondsTicketRead, HoldSecondsTicketAssigned=@HoldSecondsTicketAssigned, HoldSecondsPinnedTicket=@HoldSecondsPinnedTicket, ExecuteOnIntervalSeconds=@ExecuteOnIntervalSeconds, ExecuteOnAgentActivate=@ExecuteOnAgentActivate, ExecuteOnAgentDeactivate=@ExecuteOnAgentDeactivate, ExecuteAtTimeUTC1=@ExecuteAtTimeUTC1, ExecuteAtTimeUTC2=@ExecuteAtTimeUTC2, ExecuteAtTimeUTC3=@ExecuteAtTimeUTC3 where RebalanceRuleID = @RebalanceRuleID", conn);
					cmd.CommandType=CommandType.Text;
					// The key is the only value in the where clause, so the row that gets updated
					// is the one loaded, or inserted, under this id.
					cmd.Parameters.Add("@RebalanceRuleID", RebalanceRuleID);
					cmd.Parameters.Add("@RuleName", RuleName);
					cmd.Parameters.Add("@DepartmentID", DepartmentID);
					cmd.Parameters.Add("@GroupID", GroupID);
					cmd.Parameters.Add("@IncludeAllUsersInGroup", IncludeAllUsersInGroup ? 1 : 0);
					if(this.DateLastRunUTC == null)
						cmd.Parameters.Add("@DateLastRunUTC", DBNull.Value);
					else
						cmd.Parameters.Add("@DateLastRunUTC", DateLastRunUTC);
					if(this.HoldSecondsCompose == null)
						cmd.Parameters.Add("@HoldSecondsCompose", DBNull.Value);
					else
						cmd.Parameters.Add("@HoldSecondsCompose", HoldSecondsCompose);
					if(this.HoldSecondsTicketRead == null)
						cmd.Parameters.Add("@HoldSecondsTicketRead", DBNull.Value);
					else
						cmd.Parameters.Add("@HoldSecondsTicketRead", HoldSecondsTicketRead);
					if(this.HoldSecondsTicketAssigned == null)
						cmd.Parameters.Add("@HoldSecondsTicketAssigned", DBNull.Value);
					else
						cmd.Parameters.Add("@HoldSecondsTicketAssigned", HoldSecondsTicketAssigned);
					if(this.HoldSecondsPinnedTicket == null)
						cmd.Parameters.Add("@HoldSecondsPinnedTicket", DBNull.Value);
					else
						cmd.Parameters.Add("@HoldSecondsPinnedTicket", HoldSecondsPinnedTicket);
					if(this.ExecuteOnIntervalSeconds == null)
						cmd.Parameters.Add("@ExecuteOnIntervalSeconds", DBNull.Value);
					else
						cmd.Parameters.Add("@ExecuteOnIntervalSeconds", ExecuteOnIntervalSeconds);
					cmd.Parameters.Add("@ExecuteOnAgentActivate", ExecuteOnAgentActivate ? 1 : 0);
					cmd.Parameters.Add("@ExecuteOnAgentDeactivate", ExecuteOnAgentDeactivate ? 1 : 0);
					if(this.ExecuteAtTimeUTC1 == null)
						cmd.Parameters.Add("@ExecuteAtTimeUTC1", DBNull.Value);
					else
						cmd.Parameters.Add("@ExecuteAtTimeUTC1", ExecuteAtTimeUTC1);
					if(this.ExecuteAtTimeUTC2 == null)
						cmd.Parameters.Add("@ExecuteAtTimeUTC2", DBNull.Value);
					else
						cmd.Parameters.Add("@ExecuteAtTimeUTC2", ExecuteAtTimeUTC2);
					if(this.ExecuteAtTimeUTC3 == null)
						cmd.Parameters.Add("@ExecuteAtTimeUTC3", DBNull.Value);
					else
						cmd.Parameters.Add("@ExecuteAtTimeUTC3", ExecuteAtTimeUTC3);
					cmd.ExecuteNonQuery();
					#endregion
				}
			}
			finally
			{
				// Null checks cover failures that happen before the command or connection was
				// created; the connection is closed as well as disposed.
				if(cmd != null) cmd.Dispose();
				if(conn != null) { conn.Close(); conn.Dispose(); }
			}
		}
		#endregion
		#endregion

		#region Method - Load
		/// <summary>
		/// Returns true when a row with the id exists and has been copied in, false when none
		/// matched; the switch has no default, so an unhandled database type also yields false.
		/// </summary>
		private bool Load(int RebalanceRuleID_In)
		{
			bool ret = false;
			using(new DataLayerImpersonate())
			{
				switch(DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						ret = Load_SQL(RebalanceRuleID_In);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						ret = Load_MySQLDirect(RebalanceRuleID_In);
						break;
				}
			}
			// Runs after the impersonation scope ends and even when nothing was found, so a failed
			// lookup also leaves all flags cleared.
			ClearChangedFlags();
			return ret;
		}
		#endregion

		#region Method - Load_SQL
		private bool Load_SQL(int RebalanceRuleID_In)
		{
			// Uses select * so every column FillRow reads by name is present in the result.
			SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [RebalanceRuleID] = @RebalanceRuleID", new SqlParameter("@RebalanceRuleID", RebalanceRuleID_In));
			try
			{
				// When no row matches, it returns before Clear, so the entity keeps its previous
				// values; the finally block still disposes the reader.
				if(!rdr.Read()) return false;
				// Clear runs first so the entity starts from defaults; FillRow then overwrites
				// every column and sets IsNewRow false.
				Clear();
				FillRow(rdr);
			}
			finally { if(rdr != null)rdr.Dispose(); }
			return true;
		}
		#endregion

		#region Method - Load_MySQLDirect
		private bool Load_MySQLDirect(int RebalanceRuleID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where RebalanceRuleID = @RebalanceRuleID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@RebalanceRuleID", RebalanceRuleID_In));
				rdr = cmd.ExecuteReader();
				// The reader is checked for null before Read; returning false here still runs the
				// finally block, which closes reader, command and connection in that order.
				if(rdr == null || !rdr.Read()) return false;
				Clear();
				FillRow(rdr);
			}
			finally
			{
				if(rdr != null) { rdr.Close(); rdr.Dispose(); }
				if(cmd != null) cmd.Dispose();
				if(conn != null) { conn.Close(); conn.Dispose(); }
			}
			return true;
		}
		#endregion

		#region Method - GetItemFromQuery

		/// <summary>
		/// Builds a fresh entity and fills it through the private Load; a missing row turns the
		/// result into null, so callers must check before use.
		/// </summary>
		public static RebalanceRuleEntity Get(int RebalanceRuleID_In)
		{
			RebalanceRuleEntity ent = new RebalanceRuleEntity();
			if(ent.Load(RebalanceRuleID_In) == false) ent = null;
			return ent;
		}

		#region GetByRebalanceRuleID
		public static RebalanceRuleEntity GetByRebalanceRuleID(int RebalanceRuleID_In)
		{
			// Returns the first matching row or null; unlike Get it goes through GetItemFromQuery,
			// which for MySQL rewrites the SqlParameter into a MySQL parameter.
			return GetItemFromQuery("select * from " + TableName + " where RebalanceRuleID = @id", new SqlParameter("@id", RebalanceRuleID_In));
		}
		#endregion

		#region Method - FillRow
		/// <summary>
		/// Copies one row into the entity by column name, so the reader must include all 16
		/// columns; the setters raise flags as they go and the flags are cleared at the end.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			object temp;
			// The MySQL branch tolerates DBNull on every column, falling back to 0, empty string,
			// false or null, and uses Convert so provider types such as tinyint or long are
			// accepted.
			if(DataLayerGenerator_Settings.IsMySQLDirect)
			{
				temp = reader["RebalanceRuleID"];
				if(temp == DBNull.Value)
					this.RebalanceRuleID = 0;
				else
					this.RebalanceRuleID = Convert.ToInt32(temp);
				temp = reader["RuleName"];
				if(temp == DBNull.Value)
					this.RuleName = string.Empty;
				else
					this.RuleName = temp.ToString();
				temp = reader["DepartmentID"];
				if(temp == DBNull.Value)
					this.DepartmentID = 0;
				else
					this.DepartmentID = Convert.ToInt32(temp);
				temp = reader["GroupID"];
				if(temp == DBNull.Value)
					this.GroupID = 0;
				else
					this.GroupID = Convert.ToInt32(temp);
				// Convert.ToBoolean accepts a stored 1 or 0 as well as a boolean, turning 1 into
				// true and 0 into false.
				temp = reader["IncludeAllUsersInGroup"];
				if(temp == DBNull.Value)
					this.IncludeAllUsersInGroup = false;
				else
					this.IncludeAllUsersInGroup = Convert.ToBoolean(temp);
				temp = reader["DateLastRunUTC"];
				if(temp == DBNull.Value)
					this.DateLastRunUTC = null;
				else
					this.DateLastRunUTC = (DateTime?)temp;
				temp = reader["HoldSecondsCompose"];
				if(temp == DBNull.Value)
					this.HoldSecondsCompose = null;
				else
					this.HoldSecondsCompose = Convert.ToInt32(temp);
				temp = reader["HoldSecondsTicketRead"];
				if(temp == DBNull.Value)
					this.HoldSecondsTicketRead = null;
				else
					this.HoldSecondsTicketRead = Convert.ToInt32(temp);
				temp = reader["HoldSecondsTicketAssigned"];
				if(temp == DBNull.Value)
					this.HoldSecondsTicketAssigned = null;
				else
					this.HoldSecondsTicketAssigned = Convert.ToInt32(temp);
				temp = reader["HoldSecondsPinnedTicket"];
				if(temp == DBNull.Value)
					this.HoldSecondsPinnedTicket = null;
				else
					this.HoldSecondsPinnedTicket = Convert.ToInt32(temp);
				temp = reader["ExecuteOnIntervalSeconds"];
				if(temp == DBNull.Value)
					this.ExecuteOnIntervalSeconds = null;
				else
					this.ExecuteOnIntervalSeconds = Convert.ToInt32(temp);
				temp = reader["ExecuteOnAgentActivate"];
				if(temp == DBNull.Value)
					this.ExecuteOnAgentActivate = false;
				else
					this.ExecuteOnAgentActivate = Convert.ToBoolean(temp);
				temp = reader["ExecuteOnAgentDeactivate"];
				if(temp == DBNull.Value)
					this.ExecuteOnAgentDeactivate = false;
				else
					this.ExecuteOnAgentDeactivate = Convert.ToBoolean(temp);
				temp = reader["ExecuteAtTimeUTC1"];
				if(temp == DBNull.Value)
					this.ExecuteAtTimeUTC1 = null;
				else
					this.ExecuteAtTimeUTC1 = (DateTime?)temp;
				temp = reader["ExecuteAtTimeUTC2"];
				if(temp == DBNull.Value)
					this.ExecuteAtTimeUTC2 = null;
				else
					this.ExecuteAtTimeUTC2 = (DateTime?)temp;
				temp = reader["ExecuteAtTimeUTC3"];
				if(temp == DBNull.Value)
					this.ExecuteAtTimeUTC3 = null;
				else
					this.ExecuteAtTimeUTC3 = (DateTime?)temp;
			}
			else
			{
				// The SQL Server branch casts directly, so the key, name, department and group
				// columns must be non-null and of exactly int or string; a DBNull there makes the
				// cast throw.
				this.RebalanceRuleID = (int)reader["RebalanceRuleID"];
				this.RuleName = (string)reader["RuleName"];
				this.DepartmentID = (int)reader["DepartmentID"];
				this.GroupID = (int)reader["GroupID"];
				// Flag columns go through Convert.ToBoolean in this branch as well, so a bit
				// column or a 0/1 integer both load.
				this.IncludeAllUsersInGroup = Convert.ToBoolean(reader["IncludeAllUsersInGroup"]);
				temp = reader["DateLastRunUTC"];
				if(temp == DBNull.Value)
					this.DateLastRunUTC = null;
				else
					this.DateLastRunUTC = (DateTime?)temp;
				// Nullable integers are unboxed only when not DBNull, so the column must hold a
				// 32-bit int for the (int?) cast to succeed.
				temp = reader["HoldSecondsCompose"];
				if(temp == DBNull.Value)
					this.HoldSecondsCompose = null;
				else
					this.HoldSecondsCompose = (int?)temp;
				temp = reader["HoldSecondsTicketRead"];
				if(temp == DBNull.Value)
					this.HoldSecondsTicketRead = null;
				else
					this.HoldSecondsTicketRead = (int?)temp;
				temp = reader["HoldSecondsTicketAssigned"];
				if(temp == DBNull.Value)
					this.HoldSecondsTicketAssigned = null;
				else
					this.HoldSecondsTicketAssigned = (int?)temp;
				temp = reader["HoldSecondsPinnedTicket"];
				if(temp == DBNull.Value)
					this.HoldSecondsPinnedTicket = null;
				else
					this.HoldSecondsPinnedTicket = (int?)temp;
				temp = reader["ExecuteOnIntervalSeconds"];
				if(temp == DBNull.Value)
					this.ExecuteOnIntervalSeconds = null;
				else
					this.ExecuteOnIntervalSeconds = (int?)temp;
				this.ExecuteOnAgentActivate = Convert.ToBoolean(reader["ExecuteOnAgentActivate"]);
				this.ExecuteOnAgentDeactivate = Convert.ToBoolean(reader["ExecuteOnAgentDeactivate"]);
				temp = reader["ExecuteAtTimeUTC1"];
				if(temp == DBNull.Value)
					this.ExecuteAtTimeUTC1 = null;
				else
					this.ExecuteAtTimeUTC1 = (DateTime?)temp;
				temp = reader["ExecuteAtTimeUTC2"];
				if(temp == DBNull.Value)
					this.ExecuteAtTimeUTC2 = null;
				else
					this.ExecuteAtTimeUTC2 = (DateTime?)temp;
				temp = reader["ExecuteAtTimeUTC3"];
				if(temp == DBNull.Value)
					this.ExecuteAtTimeUTC3 = null;
				else
					this.ExecuteAtTimeUTC3 = (DateTime?)temp;
			}

			// A filled entity counts as existing, so a later Save updates it by id; clearing the
			// flags afterwards undoes the flags raised by the setters above.
			IsNewRow = false;
			ClearChangedFlags();
		}
		#endregion

		#region Method - GetListFromQuery

		#region GetListFromQuery
		public static List<RebalanceRuleEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<RebalanceRuleEntity> ret;
			using(new DataLayerImpersonate())
			{
				// Only MySQLDirect takes the MySQL path; every other database type, including
				// unknown ones, falls through to the SQL Server reader, and no extra columns are
				// requested.
				if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					ret = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
				else
					ret = GetListFromQuery_SQL(query, new string[] { }, parameters);
			}
			return ret;
		}
		#endregion
		#region GetListFromQuery_SQL
		public static List<RebalanceRuleEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			// Returns an empty list, not null, when the query yields no rows.
			List<RebalanceRuleEntity> list = new List<RebalanceRuleEntity>();
			using(SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while(rdr.Read())
				{
					RebalanceRuleEntity ent = new RebalanceRuleEntity();
					ent.FillRow(rdr);
					// Each name in extras is read from the same row and stored in htExtras; a name
					// that is not a column of the result makes the reader's indexer throw, ending
					// the whole call.
					foreach(string extra in extras)
						ent.htExtras[extra] = rdr[extra];
					list.Add(ent);
				}
			}
			return list;
		}
		#endregion
		#region GetListFromQuery_MySQLDirect
		public static List<RebalanceRuleEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<RebalanceRuleEntity> list = new List<RebalanceRuleEntity>();
			// The query text and SqlParameters are converted into their MySQL form before use, so
			// callers can write one parameterised query for both engines.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData tempData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(tempData.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, tempData.parameters);
				rdr = cmd.ExecuteReader();
				// Rows are filled one at a time while the reader is open; an exception in FillRow
				// stops the loop and the finally block still releases the reader, command and
				// connection.
				while(rdr.Read())
				{
					RebalanceRuleEntity ent = new RebalanceRuleEntity();
					ent.FillRow(rdr);
					foreach(string extra in extras)
						ent.htExtras[extra] = rdr[extra];
					list.Add(ent);
				}
			}
			finally
			{
				if(rdr != null) { rdr.Close(); rdr.Dispose(); }
				if(cmd != null) cmd.Dispose();
				if(conn != null) { conn.Close(); conn.Dispose(); }
			}
			return list;
		}
		#endregion

		#region GetListFromQueryWithCustomFields
		public static List<RebalanceRuleEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<RebalanceRuleEntity> ret;
			using(new DataLayerImpersonate())
			{
				// Same routing as GetListFromQuery, but with the caller's extras; the default
				// branch sends unknown database types to SQL Server.
				switch(DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						ret = GetListFromQuery_SQL(query, extras, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						ret = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					default:
						ret = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
			return ret;
		}
		#endregion
		#endregion

		#region Method - GetItemFromQuery
		/// <summary>
		/// Gets a Custom Entity that contains a database row item that represented
		/// the query passed in. Query should be Parameterized.
		/// </summary>
		public static RebalanceRuleEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Starts with an empty list, so a database type outside the two cases leaves it empty
			// and the method returns null.
			List<RebalanceRuleEntity> list = new List<RebalanceRuleEntity>();
			using(new DataLayerImpersonate())
			{
				switch(DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						list = GetListFromQuery_SQL(query, new string[] { }, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						list = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
						break;
				}
			}
			// All matching rows are read, but only the first is returned; without an order by in
			// the query, which row comes first is up to the database.
			if(list.Count == 0) return null;
			return list[0];
		}
		#endregion

		#region Method - GetAll
		public static List<RebalanceRuleEntity> GetAll()
		{
			// Passing null means no order by clause is added.
			return GetAll(null);
		}

		public static List<RebalanceRuleEntity> GetAll(string orderby)
		{
			string sort = "";
			// The orderby text is appended verbatim after " order by ", so it must be a valid
			// column or expression list, for example "RuleName desc".
			if(!string.IsNullOrEmpty(orderby))
				sort = " order by " + orderby;
			return GetListFromQuery("select * from " + TableName + sort);
		}

		public static Dictionary<int, RebalanceRuleEntity> GetDictionary()
		{
			// Keys come from RebalanceRuleID; if two rows shared an id the later one in the list
			// would replace the earlier, because the indexer overwrites.
			Dictionary<int, RebalanceRuleEntity> dict = new Dictionary<int, RebalanceRuleEntity>();
			List<RebalanceRuleEntity> items = GetAll();
			foreach(RebalanceRuleEntity item in items)
			{
				dict[item.RebalanceRuleID] = item;
			}
			return dict;
		}
		#endregion

		#region GetByPageIndex
		public static List<RebalanceRuleEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Page index is zero-based: pageindex 2 with pagesize 10 gives skip 20, take 10, which
			// is rows 20 to 29.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		#endregion

		#region GetByRange
		/// <summary>
		/// The purpose of this method is to get a range of rows back from the database,
		/// either via a ranged query together with a count(*) to get the total number,
		/// or by a "get all query" and a manual shift of the results into the range.
		/// This is useful if you need to get a particular range of rows, and you do not
		/// want to manage writing a query specific to each database engine to get the
		/// range specificly.  Useful if you want to build your own paged grid.
		/// </summary>
		/// <param name="skip">number of rows to skip (start index)</param>
		/// <param name="take">number of rows to take (the row count to return)</param>
		/// <param name="select">the select list to use, as in "select something as b"</param>
		/// <param name="from">the from query.  This should include all table joins et al, and does not include the where keyword.  Example: table1 left join table2 on x=y left join table9999 a on whatever='whatever'</param>
		/// <param name="orderby">the order by query.  This should not include the order by keywords, they will be included for you.  Example:  col1 desc, col2, col3 asc</param>
		/// <param name="where">Optional perameter indicating an additional where filter for the query</param>
		/// <param name="totalItems">returns an out int indicating the total rows in the entire range of items.  Useful for paging offsets.</param>
		/// <param name="parms">any parameters to use when querying</param>
		/// <returns>a list</returns>
		public static List<RebalanceRuleEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Zero is what the caller sees when the fallback path finds the skip past the end of
			// the results.
			totalItems = 0;

			// Checked before any query runs, since both the ranged query and the fallback slice
			// depend on a stable order.
			if(string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			// Copied into a list so the same parameters can be handed to both the count query and
			// the row query.
			List<SqlParameter> lParms = new List<SqlParameter>(parms);
			StringBuilder sbQuery = new StringBuilder();
			sbQuery.AppendFormat("select {1} from {0} ", from, select);
			if(!string.IsNullOrEmpty(where))
				sbQuery.AppendFormat("where {0} ", where);

			// An empty result from ConvertToRangedQuery selects the fallback below; any other
			// string is taken as a ready-to-run ranged query.
			string query = DataLayerShortcut.ConvertToRangedQuery(sbQuery.ToString(), orderby, skip, take);

			if(!string.IsNullOrEmpty(query))
			{
				// The builder is reused: truncating it to zero length discards the select text
				// before the count query is built over the same from and where.
				sbQuery.Length = 0;
				sbQuery.AppendFormat("select count(*) as num from {0} ", from);
				if(!string.IsNullOrEmpty(where))
					sbQuery.AppendFormat("where {0} ", where);

				// The count uses the same from, where and parameters as the ranged query, so
				// totalItems is the size of the full filtered set, not of the page.
				totalItems = DataLayerShortcut.ExecuteScalar(sbQuery.ToString(), lParms.ToArray());

				// Runs the ranged query through the usual reader, so the rows come back as
				// entities filled by FillRow.
				return GetListFromQuery(query, lParms.ToArray());
			}
			else
			{
				// Fallback: fetches every matching row in the requested order and slices the page
				// out in memory.
				sbQuery.Length = 0;
				sbQuery.AppendFormat("select {1} from {0} ", from, select);
				if(!string.IsNullOrEmpty(where))
					sbQuery.AppendFormat("where {0} ", where);
				if(!string.IsNullOrEmpty(orderby))
					sbQuery.AppendFormat("order by {0} ", orderby);

				List<RebalanceRuleEntity> ents = new List<RebalanceRuleEntity>(GetListFromQuery(sbQuery.ToString(), lParms.ToArray()));

				int i = skip;
				// When skip is at or beyond the row count the result is an empty list and
				// totalItems stays at its initial 0.
				if(i >= ents.Count)
					return new List<RebalanceRuleEntity>();

				// Clamps the page to the rows left: with 25 rows, skip 20 and take 10, endLimit is
				// Math.Min(10, 5) = 5, returning rows 20 to 24. A negative skip or take makes
				// GetRange throw ArgumentOutOfRangeException.
				int endLimit = Math.Min(take, ents.Count - i);

				List<RebalanceRuleEntity> listFinal = new List<RebalanceRuleEntity>();
				listFinal.AddRange(ents.GetRange(i, endLimit));
				// Here totalItems is the number of rows the full query returned, 25 in the example
				// above, matching what the count query reports on the other path.
				totalItems = ents.Count;

				return listFinal;
			}
		}
		#endregion
		#endregion
	}
}
