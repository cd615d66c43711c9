/*
 * Keeps one set of chat search criteria per web session, stored in session state under a fixed
 * key. LocalInstance returns null outside an HTTP request; otherwise it returns the stored object,
 * creating and storing a new one on first access so every later read in the session gets the same
 * instance. New instances search from three months ago up to now.
 */
using System;
using System.Collections.Generic;

namespace BridaNix.Data
{
    [Serializable]
	public class ChatSearchParameters
	{
		#region Instance Implementation
		private const string instanceguid = "9AB4AE9C-3646-404c-B085-383C24EEA4FC";

		public static ChatSearchParameters LocalInstance
		{
			get
			{
				// No current request means there is no session to read, so callers must handle a
				// null result.
				if (System.Web.HttpContext.Current == null)
				{
					return null;
				}
				else
				{
					ChatSearchParameters item = System.Web.HttpContext.Current.Session[instanceguid] as ChatSearchParameters;
					// A missing entry, or one holding some other type, is replaced with a fresh
					// instance, which is stored before it is returned.
					if (item == null)
					{
						item = new ChatSearchParameters();
						System.Web.HttpContext.Current.Session[instanceguid] = item;
					}
					return item;
				}
			}
			set
			{
				// Outside a request the assignment is silently dropped.
				if (System.Web.HttpContext.Current != null)
				{
					System.Web.HttpContext.Current.Session[instanceguid] = value;
				}
			}
		}
		#endregion

		public string ChatNumber = null;
		public string CustomerDisplayName = null;
		public int? DepartmentID = null;
		public int? GroupID = null;
		public Dictionary<int, string> CustomFields = new Dictionary<int, string>();
		/// <summary>
		/// Both defaults are taken when the object is built. An object created at 10:00 on a given
		/// day searches from that time three months earlier up to 10:00, and the window does not
		/// move later.
		/// </summary>
		public DateTime? DateEndUTC = Utilities.DateTimeProxy.UtcNow;
		public DateTime? DateStartUTC = Utilities.DateTimeProxy.UtcNow.AddMonths(-3);
		public bool? IsActive = null;
		public bool? IsActiveOrRecent = null;
		public bool? IsDeleted = null;
		public int? MaxResults = null;
		public string SearchString_StorageOnly = null;
		public string SearchStringTokenList = null;
		public string SortOrder = null;
		public int? UserID = null;
		public bool InsertNullUserID = false;
	}
}
