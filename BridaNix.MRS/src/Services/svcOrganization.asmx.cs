/*
 * SOAP web service that returns lists of agents, groups and departments to a caller who passes
 * agent credentials with each call. Each method verifies the credentials through UserVerification,
 * then walks cache or entity lookups and skips deleted or internal items. Each kept item is
 * flattened into one "Key=Value|Key=Value" string. Results come back in a SettingsRequestResult
 * whose status fields report failure, because exceptions in the lookup loop are caught. The
 * methods share no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Security.Cryptography;
using BridaNix.Data;
using BridaNix.Data.Caching;
using EvbeDex.Web;
using EvbeDex.Common;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.MRS.Services
{
  [WebService(Namespace="http://www.products.example/Products/BridaNix/Services/svcTickets")]
	public class svcOrganization : System.Web.Services.WebService
	{
    public struct GenericResult
    {
      public int ResultCode;
      public string Message;
      public bool Result;
    }
    /// <summary>
    /// Returned by every web method here. Success leaves ResultCode 0, an empty Message and Result
    /// true. Failed verification gives -20 and "Invalid Permissions", and an exception during the
    /// lookup gives -2. RequestResults holds one string per item and stays null on any failure,
    /// since it is assigned only after the loop finishes.
    /// </summary>
    public struct SettingsRequestResult
    {
      public int ResultCode;
      public string Message;
      public bool Result;
      public string[] RequestResults;
    }
    public struct IntRequestResult
    {
      public int ResultCode;
      public string Message;
      public bool Result;
      public int RequestResult;
    }
    public struct StringRequestResult
    {
      public int ResultCode;
      public string Message;
      public bool Result;
      public string RequestResult;
    }

    public svcOrganization()
		{
			//CODEGEN: This call is required by the ASP.NET Web Services Designer
			InitializeComponent();
		}

		#region Component Designer generated code
		
		//Required by the Web Services Designer
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		///Required method for Designer support - do not modify
		///the contents of this method with the code editor.
		///</summary>
		private void InitializeComponent()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

    #region Web Methods
    [WebMethod(Description="Gets a list of every agent in the group specified")]
    public SettingsRequestResult GetAllAgentsInGroup(string agentUsername, string agentPassword, int groupID)
    {
      // Fields start at the success values and are overwritten on failure, so a caller can test
      // Result alone.
      SettingsRequestResult r = new SettingsRequestResult();
      r.ResultCode = 0;
      r.Message = "";
      r.Result = true;
      int currUserID;
      bool restrictedUser;
      // The call is rejected unless VerifyUser succeeds and also reports restrictedUser as true.
      // agentUsername is passed for two of its parameters.
      if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out currUserID, out restrictedUser) || !restrictedUser)
      {
        r.ResultCode = -20;
        r.Message = "Invalid Permissions";
        r.Result = false;
      }
      else
      {
        try
        {
          List<string> agents = new List<string>();
          // Group members are kept only if they hold the Agent role, where a null role lookup
          // means no role, and are not deleted. Example row: "UserID=12|DisplayName=Help
          // Desk|Username=hd12".
          foreach (UserInGroupEntity u in UserInGroupCache.GetByGroupID(groupID))
          {
            UserInRoleEntity uir = UserInRoleCache.Get(u.UserID, RoleEntity.Role_Agent);
            if (uir != null)
            {
              UserEntity user = UserEntity.GetByUserID(u.UserID);
              if (!user.IsDeleted)
              {
                string[] row = {"UserID=" + u.UserID,
                               "|DisplayName=" + user.DisplayName,
                               "|Username=" + u.UserName};
                agents.Add(string.Concat(row));
              }
            }
          }
          r.RequestResults = agents.ToArray();
        }
        catch (Exception)
        {
          // Any exception while building the list discards the partial list and puts the group ID
          // in the message.
          r.ResultCode = -2;
          r.Message = "Failed to get the agents from group ID '" + groupID.ToString() + "'";
          r.Result = false;
        }
      }
      return r;
    }

    [WebMethod(Description="Gets a list of every agent in the department specified")]
    public SettingsRequestResult GetAllAgentsInDepartment(string agentUsername, string agentPassword, int departmentID)
    {
      SettingsRequestResult r = new SettingsRequestResult();
      r.ResultCode = 0;
      r.Message = "";
      r.Result = true;
      int currUserID;
      bool restrictedUser;
      if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out currUserID, out restrictedUser) || !restrictedUser)
      {
        r.ResultCode = -20;
        r.Message = "Invalid Permissions";
        r.Result = false;
      }
      else
      {
        try
        {
          List<string> agents = new List<string>();
          // Walks each group of the department, skipping deleted and internal groups, and adds
          // agents as GetAllAgentsInGroup does, with GroupID added. Nothing removes duplicates, so
          // an agent in groups 3 and 5 yields "UserID=12|GroupID=3|..." and
          // "UserID=12|GroupID=5|...".
          foreach (GroupEntity g in GroupCache.GetByDepartment(departmentID))
          {
            // Skip deleted and internal groups
            if (!g.IsDeleted && !g.IsInternal)
            {
              foreach (UserInGroupEntity u in UserInGroupCache.GetByGroupID(g.GroupID))
              {
                UserInRoleEntity uir = UserInRoleCache.Get(u.UserID, RoleEntity.Role_Agent);
                if (uir != null)
                {
                  UserEntity user = UserEntity.GetByUserID(u.UserID);
                  if (!user.IsDeleted)
                  {
                    string[] row = {"UserID=" + u.UserID,
                                   "|GroupID=" + g.GroupID,
                                   "|DisplayName=" + user.DisplayName,
                                   "|Username=" + u.UserName};
                    agents.Add(string.Concat(row));
                  }
                }
              }
            }
          }
          r.RequestResults = agents.ToArray();
        }
        catch (Exception)
        {
          // A failure in any group drops the agents already collected, and RequestResults stays
          // null.
          r.ResultCode = -2;
          r.Message = "Failed to get the agents from department ID '" + departmentID.ToString() + "'";
          r.Result = false;
        }
      }
      return r;
    }

    [WebMethod(Description="Gets a list of all agents in the system")]
    public SettingsRequestResult GetAllAgents(string agentUsername, string agentPassword)
    {
      SettingsRequestResult r = new SettingsRequestResult();
      r.ResultCode = 0;
      r.Message = "";
      r.Result = true;
      int currUserID;
      bool restrictedUser;
      if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out currUserID, out restrictedUser) || !restrictedUser)
      {
        r.ResultCode = -20;
        r.Message = "Invalid Permissions";
        r.Result = false;
      }
      else
      {
        try
        {
          List<string> agents = new List<string>();

          // The agent filter comes from UserCache.GetAllAgents. Only deleted users are skipped
          // here, and the rows carry no group ID.
          foreach (UserEntity u in UserCache.GetAllAgents())
          {
            if (!u.IsDeleted)
            {
              string[] row = {"UserID=" + u.UserID,
                             "|DisplayName=" + u.DisplayName,
                             "|Username=" + u.UserName};
              agents.Add(string.Concat(row));
            }
          }

          r.RequestResults = agents.ToArray();
        }
        catch (Exception)
        {
          r.ResultCode = -2;
          r.Message = "Failed to get the list of agents";
          r.Result = false;
        }
      }
      return r;
    }

    [WebMethod(Description="Gets a list of every group in the department specified")]
    public SettingsRequestResult GetAllGroupsInDepartment(string agentUsername, string agentPassword, int departmentID)
    {
      SettingsRequestResult r = new SettingsRequestResult();
      r.ResultCode = 0;
      r.Message = "";
      r.Result = true;
      int currUserID;
      bool restrictedUser;
      // Same rule as the agent methods: VerifyUser must succeed and restrictedUser must be true.
      if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out currUserID, out restrictedUser) || !restrictedUser)
      {
        r.ResultCode = -20;
        r.Message = "Invalid Permissions";
        r.Result = false;
      }
      else
      {
        try
        {
          List<string> groups = new List<string>();
          // Group names pass through TranslationHelper, so DisplayName is the translated text
          // rather than the stored GroupName. Example row: "GroupID=3|DisplayName=Support".
          foreach (GroupEntity g in GroupCache.GetByDepartment(departmentID))
          {
            if (!g.IsDeleted && !g.IsInternal)
            {
              string[] row = {"GroupID=" + g.GroupID,
                             "|DisplayName=" + TranslationHelper.GetTranslation(g.GroupName)
                             };
              groups.Add(string.Concat(row));
            }
          }
          r.RequestResults = groups.ToArray();
        }
        catch (Exception)
        {
          r.ResultCode = -2;
          r.Message = "Failed to get the groups from department ID '" + departmentID.ToString() + "'";
          r.Result = false;
        }
      }
      return r;
    }

    [WebMethod(Description="Gets a list of all groups in the system")]
    public SettingsRequestResult GetAllGroups(string agentUsername, string agentPassword)
    {
      SettingsRequestResult r = new SettingsRequestResult();
      r.ResultCode = 0;
      r.Message = "";
      r.Result = true;
      int currUserID;
      bool restrictedUser;
      if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out currUserID, out restrictedUser) || !restrictedUser)
      {
        r.ResultCode = -20;
        r.Message = "Invalid Permissions";
        r.Result = false;
      }
      else
      {
        try
        {
          List<string> groups = new List<string>();
          // Reads GroupEntity.GetAll rather than GroupCache, with the same deleted/internal filter
          // and translated names as GetAllGroupsInDepartment.
          foreach (GroupEntity g in GroupEntity.GetAll())
          {
            if (!g.IsDeleted && !g.IsInternal)
            {
              string[] row = {"GroupID=" + g.GroupID,
                             "|DisplayName=" + TranslationHelper.GetTranslation(g.GroupName)};
              groups.Add(string.Concat(row));
            }
          }

          r.RequestResults = groups.ToArray();
        }
        catch (Exception)
        {
          r.ResultCode = -2;
          r.Message = "Failed to get the list of groups";
          r.Result = false;
        }
      }
      return r;
    }

    [WebMethod(Description="Gets a list of all departments in the system")]
    public SettingsRequestResult GetAllDepartments(string agentUsername, string agentPassword)
    {
      SettingsRequestResult r = new SettingsRequestResult();
      r.ResultCode = 0;
      r.Message = "";
      r.Result = true;
      int currUserID;
      bool restrictedUser;
      if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out currUserID, out restrictedUser) || !restrictedUser)
      {
        r.ResultCode = -20;
        r.Message = "Invalid Permissions";
        r.Result = false;
      }
      else
      {
        try
        {
          List<string> departments = new List<string>();

          // Department names are sent as stored, without translation, and deleted and internal
          // departments are left out. Example row: "DepartmentID=2|DisplayName=Sales".
          foreach (DepartmentEntity d in DepartmentEntity.GetAll())
          {
            if (!d.IsDeleted && !d.IsInternal)
            {
              string[] row = {"DepartmentID=" + d.DepartmentID,
                             "|DisplayName=" + d.DisplayName};
              departments.Add(string.Concat(row));
            }
          }

          r.RequestResults = departments.ToArray();
        }
        catch (Exception)
        {
          r.ResultCode = -2;
          r.Message = "Failed to get the list of departments";
          r.Result = false;
        }
      }
      return r;
    }
    #endregion
  }
}
