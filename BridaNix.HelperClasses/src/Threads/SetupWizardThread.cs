/*
 * Runs the first-time setup wizard in the background through one shared instance reached via
 * Current, whose Settings must be assigned before ThreadFunc runs. ThreadFunc loads global
 * settings from file and then from the database. Unless SkipStep is positive, it writes the
 * wizard's license, admin, URL and time zone values back to both stores and creates or updates the
 * default brand. On both paths it then makes sure the common objects and a brand SMTP account
 * exist. A full run goes on to set up the primary admin, the chosen departments and groups, and
 * the agents with their roles and group memberships, and records that the wizard finished; Status
 * and PercentageDone report progress along the way.
 */
using System;
using BridaNix.Data;
using System.Data.Common;
using System.Threading;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;

namespace BridaNix.HelperClasses.Threads
{
	public class SetupWizardThread : BackgroundProcessThread
	{
		/// <summary>
		/// Static, so it serializes ThreadFunc runs across the whole process, not just per
		/// instance.
		/// </summary>
		private static readonly object updatelocker = new object();
		/// <summary>
		/// The only instance, because the constructor is protected; every caller of Current shares
		/// its Settings, IsCreated and progress state.
		/// </summary>
		private static readonly SetupWizardThread mainobject = new SetupWizardThread();

		/// <summary>
		/// Set true only at the end of a successful run or of the SkipStep path; it stays false
		/// when an exception is caught.
		/// </summary>
		public bool IsCreated = false;
		/// <summary>
		/// Read throughout ThreadFunc without a null check, so a run started before this is
		/// assigned throws inside the try and ends in the "Problem" state.
		/// </summary>
		public WizardSettings Settings = null;

		/// <summary>
		/// Creates the setup wizard background thread
		/// </summary>
		protected SetupWizardThread()
		{
			Name = "SetupWizardThread";
		}

		/// <summary>
		/// Returns the SetupWizardThread object
		/// </summary>
		public static SetupWizardThread Current
		{
			get { return mainobject; }
		}

		/// <summary>
		/// Reset at the start of every ThreadFunc run and used only by the PercentageDone fallback.
		/// </summary>
		private DateTime started = DateTime.MinValue;

		/// <summary>
		/// Estimates a percentage change
		/// </summary>
		public override int PercentageDone
		{
			get
			{
				// Values between 0 and 100 are returned as stored.
				if (_percentageDone >= 0 && _percentageDone <= 100)
					return _percentageDone;
				else
				{
					// When the stored value is outside 0 to 100, progress is faked from elapsed
					// seconds and cycles through 1 to 99; for example 150 seconds in gives 150 %
					// 99 = 51, plus 1 = 52.
					TimeSpan ts = DateTime.UtcNow.Subtract(started);
					return ((int)ts.TotalSeconds % 99) + 1;
				}
			}
			set
			{
				// Interlocked.Exchange makes the write atomic, because the worker thread sets
				// progress while other threads read it.
				Interlocked.Exchange(ref _percentageDone, value);
			}
		}

		/// <summary>
		/// Holds the main execution function
		/// </summary>
		protected override ThreadStart TS
		{
			// Supplies ThreadFunc as the thread's entry point, creating a new delegate on each
			// read.
			get { return new ThreadStart(ThreadFunc); }
		}

		/// <summary>
		/// Wraps the create thread function
		/// </summary>
		public void ThreadFunc()
		{
			// A second run started while one is in progress blocks here until the first finishes.
			lock (updatelocker)
			{
				try
				{
					started = DateTime.UtcNow;
					Status = "Saving Settings";
					PercentageDone = 1;
					// The file settings load first and the database settings second, so the
					// database values are applied last.
					GlobalSettings.Settings.Load(GlobalSettings.SettingsLocation.File);
					GlobalSettings.Settings.Load(GlobalSettings.SettingsLocation.Database);

					// A SkipStep of zero or less means a full run; a positive SkipStep skips the
					// settings write and brand setup and returns right after the SMTP check below.
					if (Settings.SkipStep <= 0)
					{
						//Update all settings
						Licensing.CurrentLicenseKey = Settings.LicenseKey;
						Licensing.CurrentActivationKey = Settings.ActivationString;
						GlobalSettings.Settings.DB_LicenseKey = Settings.LicenseKey;
						GlobalSettings.Settings.DB_ActivationKey = Settings.ActivationString;
						GlobalSettings.Settings.AdminUserName = Settings.AdminUsername;

						// An empty wizard password keeps the admin password already in the
						// settings.
						if (!String.IsNullOrEmpty(Settings.AdminPassword))
							GlobalSettings.Settings.AdminPassword = Settings.AdminPassword;

						GlobalSettings.Settings.HttpAbsolutePath = Settings.BridaNixUrl;
						GlobalSettings.Settings.DB_DefaultTimeZoneIndex = Settings.TimeZoneID;
						// The values are saved to both the file and the database so the two stores
						// agree.
						GlobalSettings.Settings.Save(GlobalSettings.SettingsLocation.File);
						GlobalSettings.Settings.Save(GlobalSettings.SettingsLocation.Database);

						//Create the brand if it does not yet exist
						CreateDefaultBrandIfNecessary();
					}

					//Update admin user
					DatabaseUpgrade.EnsureCommonObjectsLoaded(GlobalSettings.Settings.AdminUserName,GlobalSettings.Settings.AdminPassword);

					//Ensure the brand has email settings if they exist at the account level
					BrandEntity pbe = BrandEntity.GetDefaultBrand();
					// Only a default brand that exists and has no SMTP account gets one, so reruns
					// do not add a second account to the brand.
					if (pbe != null)
					{
						if (!pbe.SmtpAccountID.HasValue)
						{
							CreateBrandsSmtpAlertSettings(pbe);
						}
					}

					Status = "Creating System Admin";
					PercentageDone = 10;

					// The skip path reports full success here without touching users, departments
					// or the stored wizard version.
					if (Settings.SkipStep > 0)
					{
						Status = "Creation completed";
						PercentageDone = 100;
						IsCreated = true;
						return;
					}

					UserEntity ue = UserEntity.Get(UserEntity.User_PrimaryAdmin);
					ue.UserName = Settings.AdminUsername;
					// The display name is replaced only when the new username is not "admin"
					// (compared case-insensitively), so the primary admin keeps its existing
					// display name in that case.
					if (ue.UserName.ToLowerInvariant() != "admin")
						ue.DisplayName = Settings.AdminUsername;

					// As with the global setting, a blank wizard password leaves the user's
					// current password unchanged.
					if (!String.IsNullOrEmpty(Settings.AdminPassword))
						ue.Password = Settings.AdminPassword;

					ue.TimeZone = -1;
					ue.Save();

					Status = "Creating Departments";
					PercentageDone = 20;

					// These stay null for disabled departments, and the agent loop tests for null
					// before adding memberships.
					GroupEntity supportg1 = null, salesg1 = null, billingg1 = null, supportg2 = null;
					if (Settings.EnableSupportDepartment)
					{
						// Support gets two groups: level 1 is front-line and level 2 is not.
						DepartmentEntity de = CreateDepartment("Support Department", Settings.EnableChatForSupportDepartment);
						supportg1 = CreateGroup(de, "Support Level 1", "Front-line support group used for initial interaction with customer", true);
						supportg2 = CreateGroup(de, "Support Level 2", "Secondary support group used for escalation of difficult issues", false);
					}
					if (Settings.EnableSalesDepartment)
					{
						DepartmentEntity de = CreateDepartment("Sales Department", Settings.EnableChatForSalesDepartment);
						salesg1 = CreateGroup(de, "Sales Level 1", "Front-line sales group used for initial interaction with customer", true);
					}
					if (Settings.EnableBillingDepartment)
					{
						DepartmentEntity de = CreateDepartment("Billing Department", Settings.EnableChatForBillingDepartment);
						billingg1 = CreateGroup(de, "Billing Level 1", "Front-line billing group used for initial interaction with customer", true);
					}

					Status = "Creating Agents";
					PercentageDone = 50;
					// An existing user with the same username is reused as is, and each role and
					// group membership is added only when missing, so running the wizard again
					// does not create duplicates.
					foreach (WizardAgentSettings was in Settings.AgentSettings)
					{
						UserEntity u = UserEntity.GetByUsername(was.Username, false);
						if (u == null)
						{
							u = new UserEntity();
							u.UserName = was.Username;
							u.DisplayName = was.DisplayName;
							u.AuthenticationType = (int)UserEntity.AuthenticationTypeEntityEnum.BridaNix;
							u.HourlyPayRate = 10.0;
							u.TimeZone = -1;
							u.Password = was.Password;
							u.Save();

							// The who's-online setting is written only for users created here, not
							// for reused ones.
							UserSettingEntity.SetSetting(u.UserID, UserSettingEntity.Keys.EnableWhosOnlineView, was.IsWhosOnlineEnabled);
						}

						// Every agent gets the registered-user and agent roles; the management and
						// system administrator roles depend on the agent's flags.
						UserInRoleEntity uir = UserInRoleEntity.Get(u.UserID, RoleEntity.Role_RegisteredUser);
						if (uir == null)
						{
							uir = new UserInRoleEntity();
							uir.DateAddedUTC = Data.Utilities.DateTimeProxy.UtcNow;
							uir.UserID = u.UserID;
							uir.RoleID = RoleEntity.Role_RegisteredUser;
							uir.Save();
						}

						uir = UserInRoleEntity.Get(u.UserID, RoleEntity.Role_Agent);
						if (uir == null)
						{
							uir = new UserInRoleEntity();
							uir.DateAddedUTC = Data.Utilities.DateTimeProxy.UtcNow;
							uir.UserID = u.UserID;
							uir.RoleID = RoleEntity.Role_Agent;
							uir.Save();
						}

						if (was.IsManager)
						{
							uir = UserInRoleEntity.Get(u.UserID, RoleEntity.Role_Management);
							if (uir == null)
							{
								uir = new UserInRoleEntity();
								uir.DateAddedUTC = Data.Utilities.DateTimeProxy.UtcNow;
								uir.UserID = u.UserID;
								uir.RoleID = RoleEntity.Role_Management;
								uir.Save();
							}
						}

						if (was.IsSysAdmin)
						{
							uir = UserInRoleEntity.Get(u.UserID, RoleEntity.Role_SystemAdministrator);
							if (uir == null)
							{
								uir = new UserInRoleEntity();
								uir.DateAddedUTC = Data.Utilities.DateTimeProxy.UtcNow;
								uir.UserID = u.UserID;
								uir.RoleID = RoleEntity.Role_SystemAdministrator;
								uir.Save();
							}
						}

						// A membership is added only when the agent asked for that department and
						// the department was created in this run.
						if (was.InSalesDepartment && salesg1 != null)
						{
							UserInGroupEntity uig = UserInGroupEntity.Get(salesg1.DepartmentID, salesg1.GroupID, u.UserID);
							if (uig == null)
							{
								uig = new UserInGroupEntity() { DepartmentID = salesg1.DepartmentID, GroupID = salesg1.GroupID, UserID = u.UserID, ChatWeight = 5, IsGroupAdmin = false, TicketWeight = 5, IsAfk = false };
								uig.Save();
							}
						}
						if (was.InSupportDepartment && supportg1 != null)
						{
							UserInGroupEntity uig = UserInGroupEntity.Get(supportg1.DepartmentID, supportg1.GroupID, u.UserID);
							if (uig == null)
							{
								uig = new UserInGroupEntity() { DepartmentID = supportg1.DepartmentID, GroupID = supportg1.GroupID, UserID = u.UserID, ChatWeight = 5, IsGroupAdmin = false, TicketWeight = 5, IsAfk = false };
								uig.Save();
							}
						}
						// Support agents join both support groups, each with ticket and chat
						// weights of 5.
						if (was.InSupportDepartment && supportg2 != null)
						{
							UserInGroupEntity uig = UserInGroupEntity.Get(supportg2.DepartmentID, supportg2.GroupID, u.UserID);
							if (uig == null)
							{
								uig = new UserInGroupEntity() { DepartmentID = supportg2.DepartmentID, GroupID = supportg2.GroupID, UserID = u.UserID, ChatWeight = 5, IsGroupAdmin = false, TicketWeight = 5, IsAfk = false };
								uig.Save();
							}
						}
						if (was.InBillingDepartment && billingg1 != null)
						{
							UserInGroupEntity uig = UserInGroupEntity.Get(billingg1.DepartmentID, billingg1.GroupID, u.UserID);
							if (uig == null)
							{
								uig = new UserInGroupEntity() { DepartmentID = billingg1.DepartmentID, GroupID = billingg1.GroupID, UserID = u.UserID, ChatWeight = 5, IsGroupAdmin = false, TicketWeight = 5, IsAfk = false };
								uig.Save();
							}
						}
					}

					Status = "Saving Wizard State";
					PercentageDone = 95;
					// Recorded in the database only after all steps before it have succeeded.
					GlobalSettings.Settings.DB_WizardVersionCompleted = 1;
					GlobalSettings.Settings.Save(GlobalSettings.SettingsLocation.Database);

					Status = "Creation completed";
					PercentageDone = 100;
					IsCreated = true;
				}
				catch (Exception ex)
				{
					// Any failure ends with 100 percent and a "Problem" status, leaves IsCreated
					// false, and is passed to ProblemHandler instead of being rethrown.
					Status = "Problem";
					PercentageDone = 100;
					ProblemHandler.ReportProblem(ex, "Problem creating site", true, false);
				}
			}
		}

		/// <summary>
		/// Creates the default brand if one does not exist yet and updates it with the wizard settings
		/// </summary>
		/// <returns></returns>
		private BrandEntity CreateDefaultBrandIfNecessary()
		{
			// Reuses the existing default brand when there is one; otherwise a new one is built
			// below.
			BrandEntity be = BrandEntity.GetDefaultBrand();

			bool isExistedPreviously = (be != null);

			int? logoFileID = null;
			//Create the logo file and patch it to the brand id
			if (Settings.LogoFile != null)
			{
				// The logo is saved first so that its FileID exists before the brand refers to it.
				Settings.LogoFile.Save();
				logoFileID = Settings.LogoFile.FileID;
			}

			be = be ?? new BrandEntity();

			//Update all settings
			be.BrandName = Settings.CompanyName;
			// The wildcard host header, together with IsDefaultBrand, sets this brand up as the
			// default one.
			be.HostHeaderValue = "*";
			be.IsDefaultBrand = true;
			be.PublicSiteLogoEnabled = Settings.PublicSiteLogoEnabled;
			be.PublicSiteLogoNavigateUrl = Settings.CompanyWebSite;
			// An existing brand keeps its title and SMTP account, while a new one starts with an
			// empty title and no account, which makes ThreadFunc create one afterwards.
			be.PublicSiteTitle = isExistedPreviously ? be.PublicSiteTitle : string.Empty;
			be.SmtpAccountID = isExistedPreviously ? be.SmtpAccountID : null;
			// Assigned even when null, so rerunning the wizard without a logo file removes the
			// brand's existing logo link.
			be.PublicSiteLogoFileID = logoFileID;
			be.DisplayPortalTrafficForWhosOn = Settings.DisplayPublicSiteTrafficInWhosOn;
			// Uses the HttpAbsolutePath that ThreadFunc saved just before calling this method.
			be.RelatedURLs = GlobalSettings.Settings.HttpAbsolutePath;
			be.Save();

			BrandCache.Clear();

			return be;
		}

		/// <summary>
		/// Set up a brands SMTP account with the wizard settings, or fallback to the global settings
		/// </summary>
		/// <param name="newBrand">Brand to update</param>
		private void CreateBrandsSmtpAlertSettings(BrandEntity newBrand)
		{
			string fromAddress = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_FromAddress");
			string fromName = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_FromName");
			// True only when a global alert from-address exists and the wizard gave no SMTP
			// server; in that case port, authentication and SSL all come from the global alert
			// settings, while the text fields fall back one by one wherever the wizard value is
			// empty.
			bool hasEmailAlertSettings = (!String.IsNullOrEmpty(fromAddress) && String.IsNullOrEmpty(Settings.SMTPServer));
			bool smtpAuth = false;
			// A missing or unparsable global value leaves the default: false here, and 0 for the
			// port.
			bool.TryParse(GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_SmtpAuthEnabled"), out smtpAuth);
			int smtpPort = 0;
			Int32.TryParse(GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_SMTPPort"), out smtpPort);
			string smtpPassword = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_SmtpAuthPassword");
			string smtpUsername = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_SmtpAuthUsername");
			string smtpServer = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_SMTPServer");
			bool useSsl = false;
			bool.TryParse(GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_UseSSL"), out useSsl);

			SmtpAccountEntity sae = (new SmtpAccountEntity()
			{
				ServerName = String.IsNullOrEmpty(Settings.SMTPServer) ? smtpServer : Settings.SMTPServer,
				FromAddress = String.IsNullOrEmpty(Settings.EmailAddress) ? fromAddress : Settings.EmailAddress,
				FromFriendlyName = String.IsNullOrEmpty(Settings.EmailFriendlyName) ? fromName : Settings.EmailFriendlyName,
				LoginName = string.IsNullOrEmpty(Settings.SMTPUsername) ? smtpUsername : Settings.SMTPUsername,
				Password = string.IsNullOrEmpty(Settings.SMTPPassword) ? smtpPassword : Settings.SMTPPassword,
				ServerPort = hasEmailAlertSettings ? smtpPort : Settings.SMTPPort,
				UseAuthentication = hasEmailAlertSettings ? smtpAuth : Settings.SMTPAuthenticationEnabled,
				UseSSL = hasEmailAlertSettings ? useSsl : Settings.SMTPUseSSL
			});
			sae.Save();

			// The brand is saved again so it keeps the link to the account it just received.
			newBrand.SmtpAccountID = sae.SmtpAccountID;
			newBrand.Save();
		}

		/// <summary>
		/// Create a department with the specified name
		/// </summary>
		/// <param name="name">The name of the department</param>
		/// <param name="chat">Whether chat is enabled or not</param>
		/// <returns>The department entity created</returns>
		public DepartmentEntity CreateDepartment(string name, bool chat)
		{
			// Requires a default brand, because BrandID is read from GetDefaultBrand; ThreadFunc
			// creates that brand before it creates any department.
			DepartmentEntity prof = (new DepartmentEntity()
			{
				DepartmentID = DepartmentEntity.GetNewDepartmentID(),
				DisplayName = name,

				TicketsEnabled = true,
				TicketsRequireEmailVerification = false,
				TicketsRequireRole = 0,

				ChatEnabled = chat,
				ChatAverageQueueWaitSeconds = 30,

				AutoCloseHours = 168,
				AutoCloseEnabled = false,
				AutoCloseSendEmailToClient = false,

				AutoDeleteDays = 365,
				AutoDeleteEnabled = false,
				AutoDeleteIncludeResolvedTickets = false,

				AutoPurgeDays = 180,
				AutoPurgeEnabled = false,
				AutoPurgeSpamDays = 30,
				AutoPurgeSpamEnabled = true,

				ChatWaitMessage = "",
				NextInQueueMessage = "",
				ChatNoAgentsMessage = "",
				
				PostChatText = EvbeDex.Common.ResourceManager.GetGlobalResourceString("@DefaultPostChatText"),
				BrandID = BrandEntity.GetDefaultBrand().BrandID
			});

			AutoResponderEntity ar = (new AutoResponderEntity()
			{
				KbSearchMaxResults = 5,
				KbSearchCategoryID = 0,
				IsHtml = true,
				Body = "<P>Your ticket has been received and has been assigned a ticket number of [#TICKETNUMBER#].&nbsp; Please keep this ticket number for your records and include it in the subject (including brackets) of all future emails regarding this issue.</P><P>Based upon the contents of your Ticket, we have identified the following Knowledge Base Articles that may be helpful to you:<BR> <BR> [#KBSEARCHRESULTS#]<BR> <BR> Thank you,<BR> [#DEPARTMENTNAME#]<BR> [#VIEWTICKETONLINE#]<BR> <BR> [#CLIENTEMAILCONTENTS#]</P>",
				ViewOnlineLinkEnabled = true,
				ViewOnlineLinkText = ""
			});
			// Saved first so its ID can be linked; the responder is attached but starts disabled.
			ar.Save();

			prof.IsAutoResponderEnabled = false;
			prof.AutoResponderID = ar.AutoResponderID;

			// Each department gets its own SMTP account built straight from the wizard values,
			// with none of the global fallbacks the brand account uses.
			SmtpAccountEntity sae = (new SmtpAccountEntity()
			{
				ServerName = Settings.SMTPServer,
				ServerPort = Settings.SMTPPort,
				LoginName = Settings.SMTPUsername,
				Password = Settings.SMTPPassword,
				FromAddress = Settings.EmailAddress,
				FromFriendlyName = Settings.EmailFriendlyName,
				UseAuthentication = Settings.SMTPAuthenticationEnabled,
				UseSSL = Settings.SMTPUseSSL
			});
			sae.Save();
			prof.SmtpAccountID = sae.SmtpAccountID;

			foreach (CustomTemplateEntity cte in CustomTemplateEntity.GetAll())
			{
				// Templates are matched by display name; if several share a name the last one
				// wins, and if none match the template ID stays unset.
				if (cte.DisplayName == "@DefaultChatTemplate")
					prof.CustomTemplateID_Chat = cte.CustomTemplateID;
				else if (cte.DisplayName == "@DefaultTicketTemplate")
					prof.CustomTemplateID_Ticket = cte.CustomTemplateID;
			}

			prof.Save();

			return prof;
		}

		/// <summary>
		/// Creates a group and allows specification of the department it should be part of along with the name and description of the group
		/// </summary>
		/// <param name="dept">Department this group will belong to</param>
		/// <param name="name">Group name</param>
		/// <param name="description">Group description</param>
		/// <param name="FrontLine">Flag to show if this group is a front line group.  If true, it will have tickets to it assigned whenever they are created.</param>
		/// <returns></returns>
		public GroupEntity CreateGroup(DepartmentEntity dept, string name, string description, bool FrontLine)
		{
			GroupEntity g;
			// Takes a fresh ID from GetNewGroupID and creates a group that is neither deleted nor
			// internal; only the front-line flag changes between calls.
			g = new GroupEntity()
			{
				GroupID = GroupEntity.GetNewGroupID(),
				DepartmentID = dept.DepartmentID,
				GroupDescription = description,
				GroupName = name,
				IsDeleted = false,
				IsFrontLine = FrontLine,
				IsInternal = false
			};
			g.Save();
			return g;
		}
	}
}
