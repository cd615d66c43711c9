/*
 * Runs as a periodic background process that logs agents out of ticket and chat handling once they
 * have been idle longer than a per-group limit. DoWork is skipped while the database needs an
 * upgrade or the license is not activated. Otherwise it loads every agent's last-active time in
 * one call and passes each agent to CheckAndLogoutAgent. That method walks the agent's group
 * memberships and turns off receiving tickets and chats wherever the limit is passed. It can also
 * hand tickets back to the group, records the new status, and may email an alert through the
 * default brand's SMTP account.
 */
namespace BridaNix.HelperClasses.Threads.Processes
{
    using System;
    using System.Web;
    using BusinessLogic;
    using Data;
    using Data.Caching;
    using Data.HelperClasses;
    using Email;
    using MRS.HelperClasses;
    using Translation;

    public class AutoLogoutProcess : ThreadProcessBase
    {
        public AutoLogoutProcess( int interval )
            : base( interval )
        {
        }

        public override void DoWork()
        {
            // An exception anywhere in the pass is reported and ends that pass, so agents after
            // the failing one wait for the next interval.
            try
            {
                if ( !DatabaseUpgrade.NeedsUpgrade && Licensing.IsLicenseActivated )
                {
                    var lastActiveData = UserWebSessionEntity.GetLastActiveDateForAllAgents();
                    DateTime lastActiveDate;
                    var agents = UserCache.GetAllAgents();
                    foreach ( var agent in agents )
                    {
                        // These last-active times are measured against DateTime.UtcNow below, so
                        // they are handled as UTC.
                        lastActiveData.TryGetValue(agent.UserID, out lastActiveDate);
                        CheckAndLogoutAgent( agent, lastActiveDate );
                    }
                }
            }
            catch ( Exception ex )
            {
				ProblemHandler.ReportProblem( ex, "General failure in auto-logout thread process", true, false );
            }
        }

        private static void CheckAndLogoutAgent( UserEntity user, DateTime lastactivedate )
        {
            var statusChanged = false;
            var userInGroups = UserInGroupCache.GetByUserID( user.UserID );
            foreach ( var userInGroup in userInGroups )
            {
                // The idle time is truncated to whole minutes and compared with a strict
                // greater-than. With a limit of 30, an agent idle 30.9 minutes counts as 30 and
                // stays logged in, while 31 minutes triggers the logout. A limit of zero or less
                // turns auto-logout off for that group.
                var minutesSinceLastActive = (int) ( DateTime.UtcNow - lastactivedate ).TotalMinutes;
                if ( minutesSinceLastActive > userInGroup.IdleLogoffMinutes && userInGroup.IdleLogoffMinutes > 0 )
                {
                    //logout the agent in the tickets and chats, if necessary
                    if ( userInGroup.IsActiveForTickets )
                    {
                        statusChanged = true;
                        UserHandling.SetReceivingTickets( userInGroup.DepartmentID, userInGroup.GroupID, user.UserID, false );
                        if ( userInGroup.IdleShouldHandoff )
                        {
                            var group = GroupCache.Get( userInGroup.GroupID );
                            // Tickets are handed off only in groups where the agent was active for
                            // tickets.
                            TicketHandling.RedistributeTickets( user.UserID, group, InterfaceUsedTypes.BackgroundProcess, false);
                        }
                    }
                        
                    if ( userInGroup.IsActiveForChats )
                    {
                        statusChanged = true;
                        UserHandling.SetReceivingChats( userInGroup.DepartmentID, userInGroup.GroupID, user.UserID, false );
                    }

                    if (userInGroup.IsActiveForTickets || userInGroup.IsActiveForChats)
                    {
                        // Records the ticket and chat flags of the cached membership as they were
                        // read before the logout calls, together with the agent's AFK setting,
                        // which defaults to false.
                        UserTimingEntity.SetCurrentStatus( user.UserID, userInGroup.DepartmentID, userInGroup.GroupID, userInGroup.IsActiveForTickets, userInGroup.IsActiveForChats,
                            UserSettingsCache.GetBoolSetting( user.UserID, UserSettingEntity.Keys.AFK, false ) );
                    }

                    //send the notification email, if necessary
                    if (statusChanged && userInGroup.IdleShouldAlertAdmin)
                    {
                        var defBrand = BrandCache.DefaultBrand();
                        // If the default brand has no SMTP account, no alert can be sent, so the
                        // loop moves on to the next group.
                        if ( defBrand.SmtpAccountID == null ) continue;
                        var smtpAccount = SmtpAccountEntity.Get( defBrand.SmtpAccountID.Value );
                        var group = GroupCache.Get( userInGroup.GroupID );
                        MailHelper.SendWithSettings( "", "", smtpAccount.FromAddress, Data.Utilities.StringUtilities.ToFriendlyEmail( smtpAccount.FromAddress, smtpAccount.FromFriendlyName ),
                                                     string.Format( "Auto-logout completed for agent {0}", user.DisplayName ), "", "",
                                                     string.Format(
                                                         "The agent {0} ({1}) has been idle in the group {2} for over {3} minutes and has been automatically logged out.  {4}",
                                                         user.DisplayName, user.UserName, TranslationHelper.GetTranslation( group.GroupName ), userInGroup.IdleLogoffMinutes,
                                                         userInGroup.IdleShouldHandoff ? "The non-pinned tickets assigned to this agent have been handed off back to the group." : "" ), false, new System.IO.FileInfo[0], MessageType.Alert );
                    }
                }
            }
        }
    }
}
