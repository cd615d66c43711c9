/*
 * Makes sure every role has one permission row for each RolePermissionsArea value, creating any
 * missing row with a default level chosen by role and area. It also looks up a single row by role
 * id and area. Defaults are written through the base-class Save, and existing rows are never
 * altered.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	[System.Serializable()]
	public class RoleAreaPermissionEntity : RoleAreaPermissionEntityBase
	{
		public static void EnsureCommonObjects()
		{
			// The existing rows are loaded once, before the loops. Rows saved inside the loops are
			// not added to this snapshot, but each role and area pair is checked only once per
			// role in the list.
			List<RoleAreaPermissionEntity> existingPermissions = RoleAreaPermissionEntityBase.GetAll();

			foreach (RoleEntity re in RoleEntityBase.GetAll())
			{
				// Every defined value of the enum is visited, so adding an enum member makes the
				// next call create rows for it.
				foreach (object area in Enum.GetValues(typeof(Enums.RolePermissionsArea)))
				{
					bool gotIt = false;
					foreach (RoleAreaPermissionEntity rae in existingPermissions)
					{
						// A match needs both the same role id and the same area stored as its
						// integer value.
						if (rae.RoleID == re.RoleID && rae.RolePermissionsArea == (int) area)
						{
							gotIt = true;
							break;
						}
					}

					if (!gotIt)
					{
						// need to put it in since we're missing it
						Enums.RolePermissionsArea rpa = (Enums.RolePermissionsArea) Convert.ToInt32(area);
						RoleAreaPermissionEntity rae = new RoleAreaPermissionEntity();
						// Defaults: KbArticles and NewsItems give Full_Control to Agent,
						// DatabaseAdministrator, SystemAdministrator and Management, ReadOnly to
						// the rest. Reports uses the same four roles but None for the rest.
						// Tickets and ManagementArea leave Agent out of Full_Control; the other
						// roles get Modify for Tickets and None for ManagementArea.
						switch (rpa)
						{
							case Enums.RolePermissionsArea.KbArticles:
								rae.RoleID = re.RoleID;
								rae.RolePermissionsArea = (int) rpa;
								if (re.RoleID == RoleEntity.Role_Agent || re.RoleID == RoleEntity.Role_DatabaseAdministrator || re.RoleID == RoleEntity.Role_SystemAdministrator ||
			                            re.RoleID == RoleEntity.Role_Management)
								{
									rae.PagePermissionType = (int)Enums.PagePermissionType.Full_Control;
								}
								else
								{
									rae.PagePermissionType = (int)Enums.PagePermissionType.ReadOnly;
								}
								break;
							case Enums.RolePermissionsArea.NewsItems:
								rae.RoleID = re.RoleID;
								rae.RolePermissionsArea = (int) rpa;
								if (re.RoleID == RoleEntity.Role_Agent || re.RoleID == RoleEntity.Role_DatabaseAdministrator || re.RoleID == RoleEntity.Role_SystemAdministrator ||
			                            re.RoleID == RoleEntity.Role_Management)
								{
									rae.PagePermissionType = (int)Enums.PagePermissionType.Full_Control;
								}
								else
								{
									rae.PagePermissionType = (int)Enums.PagePermissionType.ReadOnly;
								}
								break;
							case Enums.RolePermissionsArea.Reports:
								rae.RoleID = re.RoleID;
								rae.RolePermissionsArea = (int) rpa;
								if (re.RoleID == RoleEntity.Role_Agent || re.RoleID == RoleEntity.Role_DatabaseAdministrator || re.RoleID == RoleEntity.Role_SystemAdministrator ||
			                            re.RoleID == RoleEntity.Role_Management)
								{
									rae.PagePermissionType = (int)Enums.PagePermissionType.Full_Control;
								}
								else
								{
									rae.PagePermissionType = (int)Enums.PagePermissionType.None;
								}
								break;
							case Enums.RolePermissionsArea.Tickets:
								rae.RoleID = re.RoleID;
								rae.RolePermissionsArea = (int) rpa;
								// Agent is not in this list, so agents get Modify for Tickets.
								if (re.RoleID == RoleEntity.Role_DatabaseAdministrator || re.RoleID == RoleEntity.Role_SystemAdministrator ||
			                            re.RoleID == RoleEntity.Role_Management)
								{
									rae.PagePermissionType = (int)Enums.PagePermissionType.Full_Control;
								}
								else
								{
									rae.PagePermissionType = (int)Enums.PagePermissionType.Modify;
								}
								break;
							case Enums.RolePermissionsArea.ManagementArea:
								rae.RoleID = re.RoleID;
								rae.RolePermissionsArea = (int) rpa;
								if (re.RoleID == RoleEntity.Role_DatabaseAdministrator || re.RoleID == RoleEntity.Role_SystemAdministrator ||
			                            re.RoleID == RoleEntity.Role_Management)
								{
									rae.PagePermissionType = (int)Enums.PagePermissionType.Full_Control;
								}
								else
								{
									rae.PagePermissionType = (int)Enums.PagePermissionType.None;
								}
								break;
						}
						// The new entity starts as a new row, so Save inserts it.
						rae.Save();
					}
				}
			}
		}

		public static RoleAreaPermissionEntity GetByRolePermissionsAreaAndRoleID(int roleId,
			Enums.RolePermissionsArea rolePermissionsAreaId)
		{
			// The query is limited to one row, and GetItemFromQuery returns that row or null when
			// none matches.
			return GetItemFromQuery(Utilities.QueryTools.Limit("select * from " + TableName + " where RoleID = @RoleID and RolePermissionsArea = @RolePermissionsArea", 1),
				new SqlParameter("@RoleID", roleId),
				new SqlParameter("@RolePermissionsArea", (int) rolePermissionsAreaId));
		}
	}
}
