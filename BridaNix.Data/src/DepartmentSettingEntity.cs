using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using BridaNix.Data.Caching;

namespace BridaNix.Data
{
	[Serializable()]
	public class DepartmentSettingEntity : DepartmentSettingEntityBase
	{
		#region Helpers

		/// <summary>
		/// Helper to retrieve and set the settings for a specified department.
		/// </summary>
		public string this[int departmentID, Keys varname] {
			get {
				return DepartmentSettingEntity.GetSetting(departmentID, varname);
			}
			set {
				DepartmentSettingEntity.SetSetting(departmentID, varname, value);
			}
		}

		/// <summary>
		/// Does the settings exist in the database?
		/// </summary>
		public static bool Exist(int departmentID, params Keys[] names)
		{
			// Any exception from the lookup of any key counts as "does not exist"; a lookup that
			// returns null also counts as not existing.
			try
			{
				foreach (Keys k in names)
				{
					if (DepartmentSettingEntityBase.Get(departmentID, k.ToString()) == null)
						return false;
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns a dictionary of DepartmentID to SettingValue for a particular setting in all departments
		/// </summary>
		public static Dictionary<int, string> GetSettingForAllDepartments(Keys varname)
		{
			Dictionary<int, string> ret = new Dictionary<int, string>();

			List<DepartmentSettingEntity> list = DepartmentSettingEntityBase.GetListFromQuery
			(
				@"select S.*
                from " + DepartmentSettingEntityBase.TableName + @" S 
                where SettingName = @sn", new SqlParameter[] { new SqlParameter("@sn", varname.ToString()) }
			);

			// If more than one row shares a department, the last one read wins.
			foreach (DepartmentSettingEntity ent in list)
				ret[ent.DepartmentID] = ent.SettingValue;

			return ret;
		}

		public static Dictionary<int, int> GetIntSettingForAllDepartments(Keys varname, int defaultValue)
		{
			Dictionary<int, int> ret = new Dictionary<int, int>();

			List<DepartmentSettingEntity> list = DepartmentSettingEntityBase.GetListFromQuery
			(
				@"select S.*
                from " + DepartmentSettingEntityBase.TableName + @" S 
                where SettingName = @sn", new SqlParameter[] { new SqlParameter("@sn", varname.ToString()) }
			);

			foreach (DepartmentSettingEntity ent in list)
			{
				int val;
				// A stored value that does not parse still produces an entry, holding
				// defaultValue, so every department with a row appears in the result.
				if (int.TryParse(ent.SettingValue, out val))
					ret[ent.DepartmentID] = val;
				else
					ret[ent.DepartmentID] = defaultValue;
			}

			return ret;
		}

		public static Dictionary<int, bool> GetBoolSettingForAllDepartments(Keys varname, bool defaultValue)
		{
			Dictionary<int, bool> ret = new Dictionary<int, bool>();

			// A failed query or parse yields whatever was collected so far, possibly an empty
			// dictionary, instead of throwing.
			try
			{
				List<DepartmentSettingEntity> list = DepartmentSettingEntityBase.GetListFromQuery
				(
					@"select S.*
                from " + DepartmentSettingEntityBase.TableName + @" S 
                where SettingName = @sn", new SqlParameter[] { new SqlParameter("@sn", varname.ToString()) }
				);

				foreach (DepartmentSettingEntity ent in list)
				{
					bool val;
					if (Boolean.TryParse(ent.SettingValue, out val))
						ret[ent.DepartmentID] = val;
					else
						ret[ent.DepartmentID] = defaultValue;
				}
			}
			catch (Exception)
			{
			}

			return ret;
		}

		/// <summary>
		/// Retrieves config setting value, default of "" results if not set.
		/// </summary>
		public static string GetSetting(int departmentID, Keys varname)
		{
			DepartmentSettingEntity ent = DepartmentSettingEntityBase.Get(departmentID, varname.ToString());
			// A missing row reads as "", the same as a stored empty value.
			if (ent == null)
				return "";

			return ent.SettingValue;
		}

		/// <summary>
		/// Retrieves config setting value as integer, returns defaultVal if it does not exist or cannot be parsed to an integer
		/// </summary>
		public static int GetIntSetting(int departmentID, Keys varname, int defaultVal)
		{
			DepartmentSettingEntity ent = DepartmentSettingEntityBase.Get(departmentID, varname.ToString());
			if (ent == null)
				return defaultVal;

			int i;
			if (int.TryParse(ent.SettingValue, out i))
				return i;
			else
				return defaultVal;
		}

		public enum Keys
		{
			TicketPreSubmitText,
			TicketPostSubmitText,
			ChatPreSubmitText
		}

		/// <summary>
		/// Retrieves config setting value as boolean, returns defaultVal if it does not exist or cannot be parsed to a boolean
		/// </summary>
		public static bool GetBoolSetting(int departmentID, Keys varname, bool defaultVal)
		{
			try
			{
				bool ret;
				// "True" and "false" parse case-insensitively; "1", "yes" or "" fall back to
				// defaultVal, as does any exception from the lookup.
				if (Boolean.TryParse(DepartmentSettingEntity.GetSetting(departmentID, varname), out ret))
					return ret;
			}
			catch { }

			return defaultVal;
		}

		/// <summary>
		/// Sets config setting, value.  Throws if db update fails
		/// </summary>
		public static void SetSetting(int departmentID, Keys varname, string val)
		{
			//retrieve or create if not exists
			DepartmentSettingEntity ent = DepartmentSettingEntityBase.Get(departmentID, varname.ToString());
			// A new entity gets its key fields here, so Save must insert it while an existing one
			// is updated.
			if (ent == null)
				ent = new DepartmentSettingEntity() { DepartmentID = departmentID, SettingName = varname.ToString() };

			ent.SettingValue = val;

			ent.Save();

			// Cleared only after a successful save, so a failed save leaves cached values
			// untouched.
			DepartmentSettingsCache.ClearForDepartment(departmentID);
		}

		/// <summary>
		/// Sets config setting, value as integer.  Throws if db update fails
		/// </summary>
		public static void SetSetting(int departmentID, Keys varname, int val)
		{
			DepartmentSettingEntity.SetSetting(departmentID, varname, val.ToString());
		}

		/// <summary>
		/// Sets config setting, value as boolean.  Throws if db update fails.
		/// </summary>
		public static void SetSetting(int departmentID, Keys varname, bool val)
		{
			// bool.ToString gives "True"/"False", which GetBoolSetting parses back.
			DepartmentSettingEntity.SetSetting(departmentID, varname, val.ToString());
		}
		#endregion

	}
}
