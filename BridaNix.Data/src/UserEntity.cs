using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using BridaNix.Data.Caching;
using BridaNix.Data.SpecialQueries;
using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
	/// <summary>
	/// A user of the help desk: customer, agent or administrator. Two users are special: the
	/// queue user (IsQueue) that holds unassigned work, and the primary administrator
	/// (IsPrimaryAdmin) made from the administrator account in the settings.
	/// </summary>
	[Serializable]
	public class UserEntity : UserEntityBase, IComparable<UserEntity>
	{
		/// <summary>How the user signs in, as stored in AuthenticationType.</summary>
		public enum AuthenticationTypeEntityEnum
		{
			BridaNix = 0,
			ActiveDirectory = 1,
			External = 2
		}

		/// <summary>How the password is stored, as kept in PasswordFormat.</summary>
		public enum UserPasswordFormat
		{
			Plaintext = 0
		}

		private static int _User_Queue;
		private static int _User_PrimaryAdmin;

		/// <summary>
		/// The UserID of the queue user, looked up once it exists; 0 while there is none.
		/// </summary>
		public static int User_Queue
		{
			get
			{
				if (_User_Queue == 0)
					_User_Queue = FindSpecialUser("IsQueue");
				return _User_Queue;
			}
			set { _User_Queue = value; }
		}

		/// <summary>
		/// The UserID of the primary administrator, looked up once it exists; 0 while there is none.
		/// </summary>
		public static int User_PrimaryAdmin
		{
			get
			{
				if (_User_PrimaryAdmin == 0)
					_User_PrimaryAdmin = FindSpecialUser("IsPrimaryAdmin");
				return _User_PrimaryAdmin;
			}
			set { _User_PrimaryAdmin = value; }
		}

		private static int FindSpecialUser(string flagColumn)
		{
			if (!DataLayerGenerator_Settings.DBSet)
				return 0;
			try
			{
				return DataLayerShortcut.ExecuteScalar("select UserID from " + TableName + " where " + flagColumn + " = 1 order by UserID");
			}
			catch
			{
				// No schema yet
				return 0;
			}
		}

		#region Names

		/// <summary>The display name, or the user name when no display name is set.</summary>
		public string FullName
		{
			get { return string.IsNullOrEmpty(DisplayName) ? UserName : DisplayName; }
		}

		/// <summary>The name shown to the other side of a chat.</summary>
		public string DisplayNameForChat
		{
			get { return FullName; }
		}

		/// <summary>The name with a note when the user is deleted.</summary>
		public string NameForReports
		{
			get { return IsDeleted ? FullName + " " + GlobalStrings.DeletedComment : FullName; }
		}

		public int CompareTo(UserEntity other)
		{
			return string.Compare(FullName, other == null ? null : other.FullName, StringComparison.CurrentCultureIgnoreCase);
		}

		#endregion

		/// <summary>Keeps the lowered name and e-mail in step and clears the user caches.</summary>
		public override void Save()
		{
			LoweredUserName = (UserName ?? string.Empty).ToLowerInvariant();
			LoweredEmail = (Email ?? string.Empty).ToLowerInvariant();
			if (DateCreatedUTC == DateTime.MinValue)
				DateCreatedUTC = DateTimeProxy.UtcNow;
			base.Save();
			UserCache.Clear();
		}

		/// <summary>Stamps the time of this login and saves it.</summary>
		public void RecordLogin()
		{
			DateLastLoginUTC = DateTimeProxy.UtcNow;
			Save();
		}

		/// <summary>
		/// Marks the user deleted: the row stays for the tickets, chats and reports that name it,
		/// and the users page lists it among the deleted users.
		/// </summary>
		public static new void Delete(int UserID_In)
		{
			DataLayerShortcut.ExecuteNonQuery("update " + TableName + " set IsDeleted = 1 where UserID = @userid", new SqlParameter("@userid", UserID_In));
			UserCache.Clear();
		}

		#region Lookups

		public static UserEntity GetByUsername(string userName)
		{
			return GetByUsername(userName, true);
		}

		/// <summary>The user with this name, ignoring case; deleted users only when asked for.</summary>
		public static UserEntity GetByUsername(string userName, bool includeDeleted)
		{
			return GetItemFromQuery("select * from " + TableName + " where LoweredUserName = @name" + (includeDeleted ? "" : " and IsDeleted = 0"),
				new SqlParameter("@name", (userName ?? string.Empty).Trim().ToLowerInvariant()));
		}

		/// <summary>The first undeleted user with this e-mail address, ignoring case.</summary>
		public static UserEntity GetByEmail(string email)
		{
			return GetItemFromQuery("select * from " + TableName + " where LoweredEmail = @email and IsDeleted = 0 order by UserID",
				new SqlParameter("@email", (email ?? string.Empty).Trim().ToLowerInvariant()));
		}

		/// <summary>The users in a role, keyed by UserID.</summary>
		public static Dictionary<int, UserEntity> GetDictionaryByRoleID(short roleID)
		{
			var dict = new Dictionary<int, UserEntity>();
			foreach (UserEntity u in GetListFromQuery("select u.* from " + TableName + " u inner join " + UserInRoleEntityBase.TableName +
				" r on r.UserID = u.UserID where r.RoleID = @roleid", new SqlParameter("@roleid", roleID)))
				dict[u.UserID] = u;
			return dict;
		}

		/// <summary>
		/// One page of the users list, with the filters of the users page. A role of null lists
		/// users in any role, 0 those in no role, and any other value those in that role; with
		/// deleted set, only deleted users are listed and role 0 means any role. User and display
		/// names match from their start, e-mail anywhere, all ignoring case. The queue user is left
		/// out unless internal users are asked for. The sort is a column list of the users table.
		/// </summary>
		public static List<UserEntity> GetAllWithPaging(int pageIndex, int pageSize, short? roleID, bool? emailVerified, string userName,
			string displayName, string email, bool? lockedOut, string sort, out int totalRows, bool deleted, bool includeInternalUsers)
		{
			var where = new List<string> { deleted ? "u.IsDeleted = 1" : "u.IsDeleted = 0" };
			var parms = new List<SqlParameter>();
			string inRole = "select * from " + UserInRoleEntityBase.TableName + " r where r.UserID = u.UserID";
			if (roleID > 0)
			{
				where.Add("exists (" + inRole + " and r.RoleID = @roleid)");
				parms.Add(new SqlParameter("@roleid", roleID.Value));
			}
			else if (roleID == 0 && !deleted)
				where.Add("not exists (" + inRole + ")");
			if (emailVerified.HasValue)
				where.Add(emailVerified.Value ? "u.IsEmailVerified = 1" : "u.IsEmailVerified = 0");
			if (lockedOut.HasValue)
				where.Add(lockedOut.Value ? "u.IsLockedOut = 1" : "u.IsLockedOut = 0");
			if (!includeInternalUsers)
				where.Add("u.IsQueue = 0");
			if (!string.IsNullOrEmpty(userName))
			{
				where.Add("u.LoweredUserName like @username");
				parms.Add(new SqlParameter("@username", userName.ToLowerInvariant() + "%"));
			}
			if (!string.IsNullOrEmpty(displayName))
			{
				where.Add("u.DisplayName like @displayname");
				parms.Add(new SqlParameter("@displayname", displayName + "%"));
			}
			if (!string.IsNullOrEmpty(email))
			{
				where.Add("u.LoweredEmail like @email");
				parms.Add(new SqlParameter("@email", "%" + email.ToLowerInvariant() + "%"));
			}
			// The sort goes into the SQL text, so it may only name columns.
			return GetListByPage(pageIndex, pageSize, "u.*", TableName + " u", UserQueries.SafeOrderBy(sort, "UserName"), string.Join(" and ", where), out totalRows, parms.ToArray());
		}

		public static List<UserEntity> GetAllAgents()
		{
			return UserCache.GetAllAgents();
		}

		/// <summary>The number of undeleted agents, the queue user left out.</summary>
		public static int GetActivatedAgentCount()
		{
			return DataLayerShortcut.ExecuteScalar("select count(*) from " + TableName + " u inner join " + UserInRoleEntityBase.TableName +
				" r on r.UserID = u.UserID where r.RoleID = @roleid and u.IsDeleted = 0 and u.IsQueue = 0",
				new SqlParameter("@roleid", RoleEntity.Role_Agent));
		}

		/// <summary>The undeleted agents of a group who are active for tickets.</summary>
		public static List<UserEntity> GetActiveByGroup(int groupID)
		{
			return GetActiveInGroup(groupID, false, false);
		}

		/// <summary>The undeleted agents of a group who are active for chats.</summary>
		public static List<UserEntity> GetActiveForChatByGroupID(int groupID, bool includeAfk)
		{
			return GetActiveInGroup(groupID, true, includeAfk);
		}

		private static List<UserEntity> GetActiveInGroup(int groupID, bool forChats, bool includeAfk)
		{
			var list = new List<UserEntity>();
			foreach (UserInGroupEntity uig in UserInGroupCache.GetByGroupID(groupID))
			{
				bool active = forChats ? uig.IsActiveForChats : uig.IsActiveForTickets;
				if (!active || (uig.IsAfk && !includeAfk))
					continue;
				UserEntity u = UserCache.GetByUserID(uig.UserID);
				if (u != null && !u.IsDeleted)
					list.Add(u);
			}
			list.Sort();
			return list;
		}

		#endregion

		#region Create

		/// <summary>
		/// Makes sure the primary administrator exists with the given account, in the
		/// administrator roles; agents are made by the setup wizard, which refuses the administrator.
		/// </summary>
		public static void EnsureTypesCreated(string adminUsername, string adminPassword)
		{
			UserEntity admin = User_PrimaryAdmin == 0 ? null : Get(User_PrimaryAdmin);
			if (admin == null)
				admin = GetByUsername(adminUsername);
			if (admin == null)
			{
				admin = new UserEntity();
				admin.UserName = adminUsername;
				admin.DisplayName = adminUsername;
				admin.Password = adminPassword;
				admin.PasswordFormat = (int)UserPasswordFormat.Plaintext;
				admin.IsEmailVerified = true;
			}
			admin.IsPrimaryAdmin = true;
			admin.Save();
			User_PrimaryAdmin = admin.UserID;

			foreach (short role in new short[] { RoleEntity.Role_SystemAdministrator, RoleEntity.Role_DatabaseAdministrator })
			{
				if (UserInRoleEntity.Get(admin.UserID, role) == null)
					new UserInRoleEntity { UserID = admin.UserID, RoleID = role }.Save();
			}
		}

		/// <summary>Makes sure the queue user exists.</summary>
		public static void EnsureQueueCreated()
		{
			if (User_Queue != 0)
				return;
			UserEntity queue = new UserEntity();
			queue.UserName = "Queue";
			queue.DisplayName = "Queue";
			queue.IsQueue = true;
			queue.Save();
			User_Queue = queue.UserID;
		}

		#endregion
	}
}
