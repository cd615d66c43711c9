/*
 * Extends the chat channel permission entity with a flag for a permission tied to no user, group
 * or department, a delete wrapper, and display names looked up from whichever IDs are set.
 */
using System;

namespace BridaNix.Data
{
	/// <summary>
	/// Concrete implementation class of chat channel permission entity
	/// </summary>
	[Serializable]
	public class ChatChannelPermissionEntity : ChatChannelPermissionEntityBase
	{
		/// <summary>
		/// True only when UserID, GroupID and DepartmentID are all null.
		/// </summary>
		public bool IsAllowAll
		{
			get
			{
				return UserID == null && GroupID == null && DepartmentID == null;
			}
		}

		public static void DeleteChatChannelPermission(int chatChannelPermissionID)
		{
			Delete(chatChannelPermissionID);
		}

		public string DepartmentName {
			get
			{
				// A null DepartmentID yields null without a lookup; otherwise the department is
				// fetched on each read.
				return DepartmentID != null ? DepartmentEntity.Get((int)DepartmentID).DisplayName : null;
			}
		}

		public string GroupName
		{
			get
			{
				return GroupID != null ? GroupEntity.GetByGroupID((int)GroupID).GroupName : null;
			}
		}

		public string UserName
		{
			get
			{
				return UserID != null ? UserEntity.Get((int)UserID).UserName : null;
			}
		}
	}
}
