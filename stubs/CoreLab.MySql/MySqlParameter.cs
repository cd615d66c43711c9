// Stand-in for CoreLab.MySql.MySqlParameter and MySqlParameterCollection of the CoreLab MySQL
// provider, which no registry serves. The parameter hands its members on to a MySqlConnector
// parameter; the collection is a plain list that MySqlCommand hands over when it executes.
// Names keep their "@" marker, which MySqlConnector reads in the SQL text as it is.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace CoreLab.MySql
{
	public class MySqlParameter : DbParameter
	{
		internal readonly MySqlConnector.MySqlParameter Inner = new MySqlConnector.MySqlParameter();

		public MySqlParameter()
		{
		}

		public MySqlParameter(string parameterName, object value)
		{
			Inner.ParameterName = parameterName;
			Value = value;
		}

		public override DbType DbType
		{
			get { return Inner.DbType; }
			set { Inner.DbType = value; }
		}

		public override ParameterDirection Direction
		{
			get { return Inner.Direction; }
			set { Inner.Direction = value; }
		}

		public override bool IsNullable
		{
			get { return Inner.IsNullable; }
			set { Inner.IsNullable = value; }
		}

		public override string ParameterName
		{
			get { return Inner.ParameterName; }
			set { Inner.ParameterName = value; }
		}

		public override int Size
		{
			get { return Inner.Size; }
			set { Inner.Size = value; }
		}

		public override string SourceColumn
		{
			get { return Inner.SourceColumn; }
			set { Inner.SourceColumn = value; }
		}

		public override bool SourceColumnNullMapping
		{
			get { return Inner.SourceColumnNullMapping; }
			set { Inner.SourceColumnNullMapping = value; }
		}

		public override DataRowVersion SourceVersion
		{
			get { return Inner.SourceVersion; }
			set { Inner.SourceVersion = value; }
		}

		// The MySQL servers of CoreLab's day kept datetimes to the second and dropped a fraction
		// sent with them, so a row keyed on a date is found again with the value it was written
		// with. Newer servers compare the fraction, so it is dropped here.
		public override object Value
		{
			get { return Inner.Value; }
			set { Inner.Value = value is DateTime ? WholeSeconds((DateTime)value) : value; }
		}

		static DateTime WholeSeconds(DateTime value)
		{
			return new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind);
		}

		public override void ResetDbType()
		{
			Inner.ResetDbType();
		}
	}

	public class MySqlParameterCollection : DbParameterCollection
	{
		readonly List<MySqlParameter> items = new List<MySqlParameter>();

		public MySqlParameter Add(MySqlParameter parameter)
		{
			items.Add(parameter);
			return parameter;
		}

		public MySqlParameter Add(string parameterName, object value)
		{
			return Add(new MySqlParameter(parameterName, value));
		}

		public override int Add(object value)
		{
			items.Add((MySqlParameter)value);
			return items.Count - 1;
		}

		public override void AddRange(Array values)
		{
			foreach (object value in values)
				Add(value);
		}

		public override int Count { get { return items.Count; } }
		public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }

		public override void Clear()
		{
			items.Clear();
		}

		public override bool Contains(object value)
		{
			return items.Contains(value as MySqlParameter);
		}

		public override bool Contains(string value)
		{
			return IndexOf(value) >= 0;
		}

		public override void CopyTo(Array array, int index)
		{
			((ICollection)items).CopyTo(array, index);
		}

		public override IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		protected override DbParameter GetParameter(int index)
		{
			return items[index];
		}

		protected override DbParameter GetParameter(string parameterName)
		{
			int index = IndexOf(parameterName);
			if (index < 0)
				throw new ArgumentException("Parameter '" + parameterName + "' not found in the collection.");
			return items[index];
		}

		public override int IndexOf(object value)
		{
			return items.IndexOf(value as MySqlParameter);
		}

		// "@Name", "?Name" and "Name" name one parameter, whatever the case, as in the SQL text.
		public override int IndexOf(string parameterName)
		{
			string name = Bare(parameterName);
			return items.FindIndex(p => string.Equals(Bare(p.ParameterName), name, StringComparison.OrdinalIgnoreCase));
		}

		static string Bare(string name)
		{
			name = name ?? "";
			return name.Length > 0 && (name[0] == '@' || name[0] == '?') ? name.Substring(1) : name;
		}

		public override void Insert(int index, object value)
		{
			items.Insert(index, (MySqlParameter)value);
		}

		public override void Remove(object value)
		{
			items.Remove(value as MySqlParameter);
		}

		public override void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		public override void RemoveAt(string parameterName)
		{
			RemoveAt(IndexOf(parameterName));
		}

		protected override void SetParameter(int index, DbParameter value)
		{
			items[index] = (MySqlParameter)value;
		}

		protected override void SetParameter(string parameterName, DbParameter value)
		{
			SetParameter(IndexOf(parameterName), value);
		}
	}
}
