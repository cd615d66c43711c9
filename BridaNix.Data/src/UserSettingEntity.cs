/*
 * Stores per-user settings as name/value string rows keyed by user ID and the name of a Keys
 * member, with typed readers that fall back to built-in or caller-supplied defaults. Single reads
 * go through UserSettingEntityBase.Get, while the all-agents readers run one SQL join against the
 * user-in-role table, limited to RoleEntity.Role_Agent, and return a dictionary keyed by user ID.
 * Writes load or create the row, save it, and then clear that user's entry in UserSettingsCache.
 * Writes to AFK also log a start or stop event and invalidate AFKStatusCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

namespace BridaNix.Data
{
    [Serializable()]
    public class UserSettingEntity : UserSettingEntityBase
    {
        /// <summary>
        /// Each member's ToString() name is stored as SettingName, so renaming a member leaves rows
        /// that were saved under the old name unreachable.
        /// </summary>
        public enum Keys
        {
            /// <summary>Further addresses of the agent, separated by ";", that mail from the agent may come from besides ForwardingAddress</summary>
            AdditionalPersonalEmailAddresses,
            AFK,
            AgentStatusOnLogin,
            AlertAddress,
            AutoPopupChat,
            AutoPopupReminders,
            AutoRefreshRateMinutes,
            ChatColumns,
            ChatReplyModePopup,
            ChatWelcomeMessage,
            DefaultFontFace,
            DefaultFontSize,
            DefaultInvitationMessage,
            DisplayNameInChat,
            EnableChatInQueueSound,
            EnableChatSounds,
            EnableFromOnInvitations,
            EnablePagePushing,
            EnableSounds,
            EnableWhosOnlineView,
            ForwardingAddress,
            ForwardingEnabled,
            ForwardingReplies,
            IncludeWaitingTicketsInTopLevelItems,
            LastChatEnded,
            MaxChats,
            MonitorCounter,
            MonitorEmailAddress,
            MonitorEnabled,
            MonitorFrequency,
            MyRecentChats_DaysInterval,
            MyRecentTickets_DaysInterval,
            MyRecentTickets_ShowClosed,
            ReplyModePopup,
            RowsPerPage,
            ShowWaitingTicketCounters,
            Signature,
            TextEncoding,
            /// <summary>Whether the global ticket list shows tickets of every status, not only the active ones</summary>
            Ticket_GlobalSearchAllStatus,
            TicketColumns,
            UseAjaxTabLoading,
            UserSkin,
            WhosOnColumns
        }

        /// <summary>
        /// The indexer uses no instance state: both accessors call the static methods, so any
        /// instance can read or write any user's setting, with the same defaults and cache
        /// clearing.
        /// </summary>
        public string this[Int32 userID, Keys varname]
        {
            get { return GetSetting(userID, varname); }
            set { SetSetting(userID, varname, value); }
        }

        /// <summary>
        /// The Default Chat Columns By Comma Separated String
        /// </summary>
        public const string DefaultChatColumns = "name,dept,agent,messages,startedat,queuetime,duration,idle,country,language,browser,os";
        /// <summary>
        /// The Default Ticket Columns By Comma Separated String
        /// </summary>
        public const string DefaultTicketColumns = "subject,email,dept,agent,messages,idle";
        /// <summary>
        /// The Default Whos On Columns by Comma Separated String
        /// </summary>
        public const string DefaultWhosOnColumns = "resolvedhostroot,sessionstart,pagecount,duration,idle,country,browser,invitestatus,currentpagetitle";

        /// <summary>
        /// Returns false if any lookup throws or finds no stored setting, and true for an empty
        /// names array.
        /// </summary>
        public static bool Exist(int userID, params Keys[] names)
        {
            try
            {
                // The loop stops at the first key that has no row, so later keys are not looked
                // up.
                foreach (Keys key in names)
                {
                    if (UserSettingEntityBase.Get(userID, key.ToString()) == null)
                        return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static Dictionary<int, string> GetSettingForAllAgents(Keys varname)
        {
            Dictionary<int, string> settings = new Dictionary<int, string>();
            // The inner join keeps only users holding the agent role who also have a row with this
            // name; agents without a row are left out of the dictionary instead of getting a
            // default.
            string query = "select S.*\r\n                from " + UserSettingEntityBase.TableName + " S inner join " +
                UserInRoleEntityBase.TableName + " UIR \r\n                on S.UserID = UIR.UserID and UIR.RoleID = @ar\r\n                where SettingName = @sn";
            List<UserSettingEntity> results = GetListFromQuery(query,
                new SqlParameter("@ar", RoleEntity.Role_Agent),
                new SqlParameter("@sn", varname.ToString()));
            foreach (UserSettingEntity res in results)
            {
                // Assigning through the indexer means that a user matched by more than one joined
                // row keeps the last value read, with no exception for the duplicate key.
                settings[res.UserID] = res.SettingValue;
            }
            return settings;
        }

        /// <summary>
        /// Get this Setting for All Agents by Int32
        /// </summary>
        public static Dictionary<int, int> GetIntSettingForAllAgents(Keys varname, int defaultValue)
        {
            Dictionary<int, int> settings = new Dictionary<int, int>();
            string query = "select S.*\r\n                from " + UserSettingEntityBase.TableName + " S inner join " +
                UserInRoleEntityBase.TableName + " UIR \r\n                on S.UserID = UIR.UserID and UIR.RoleID = @ar\r\n                where SettingName = @sn";
            List<UserSettingEntity> results = GetListFromQuery(query,
                new SqlParameter("@ar", RoleEntity.Role_Agent),
                new SqlParameter("@sn", varname.ToString()));
            // Unlike the string version, values that fail to parse are mapped rather than skipped:
            // a stored "12" gives 12, while "abc" or "" gives defaultValue. Agents without a row
            // are still absent.
            foreach (UserSettingEntity res in results)
            {
                int val = 0;
                if (Int32.TryParse(res.SettingValue, out val))
                    settings[res.UserID] = val;
                else
                    settings[res.UserID] = defaultValue;
            }
            return settings;
        }

        /// <summary>
        /// Get this Setting for All Agents by Bool
        /// </summary>
        public static Dictionary<int, bool> GetBoolSettingForAllAgents(Keys varname, bool defaultValue)
        {
            Dictionary<int, bool> settings = new Dictionary<int, bool>();
            // Any exception from the query or the loop is swallowed, and the caller gets whatever
            // entries were collected before it, possibly none. The string and int versions let
            // exceptions propagate.
            try
            {
                string query = "select S.*\r\n                from " + UserSettingEntityBase.TableName + " S inner join " +
                UserInRoleEntityBase.TableName + " UIR \r\n                on S.UserID = UIR.UserID and UIR.RoleID = @ar\r\n                where SettingName = @sn";
                List<UserSettingEntity> results = GetListFromQuery(query,
                    new SqlParameter("@ar", RoleEntity.Role_Agent),
                    new SqlParameter("@sn", varname.ToString()));
                foreach (UserSettingEntity res in results)
                {
                    bool val = false;
                    // Boolean.TryParse accepts "True" or "false" in any case, but not "1" or
                    // "yes", so those give defaultValue.
                    if (Boolean.TryParse(res.SettingValue, out val))
                        settings[res.UserID] = val;
                    else
                        settings[res.UserID] = defaultValue;
                }
            }
            catch (Exception)
            {
            }
            return settings;
        }

        /// <summary>
        /// Gets the setting for the provided key, returning a built-in
        /// default value if the setting isn't present.
        /// </summary>
        public static string GetSetting(Int32 userID, UserSettingEntity.Keys varname)
        {
            string retVal = "";
            UserSettingEntity entity = UserSettingEntityBase.Get(userID, varname.ToString());
            // With no stored row, only MaxChats, DefaultFontFace, DefaultFontSize and TextEncoding
            // have built-in defaults. Every other key returns "".
            if (entity == null)
            {
                switch (varname)
                {
                    case Keys.MaxChats: retVal = "1"; break;
                    case Keys.DefaultFontFace: retVal = "Tahoma, Geneva, sans-serif"; break;
                    case Keys.DefaultFontSize: retVal = "10pt"; break;
                    case Keys.TextEncoding: retVal = "28591"; break;
                    default: retVal = ""; break;
                }
            }
            else
            {
                retVal = entity.SettingValue;
                // A stored empty TextEncoding is treated like a missing row and gives "28591". An
                // empty value for any other key is returned as it is.
                if ((retVal.Length == 0) && (varname == Keys.TextEncoding))
                {
                    retVal = "28591";
                }
            }
            return retVal;
        }

        /// <summary>
        /// Gets an int setting value
        /// </summary>
        /// <param name="userID">The ID for the user that owns the setting</param>
        /// <param name="varname">The setting variable name to be fetched</param>
        /// <param name="defaultVal">The default value to return when the setting cannot be found</param>
        /// <returns>The integer value of the setting; otherwise the default value</returns>
        public static int GetIntSetting(Int32 userID, UserSettingEntity.Keys varname, int defaultVal)
        {
            int retVal = defaultVal;
            UserSettingEntity entity = UserSettingEntityBase.Get(userID, varname.ToString());
            if (entity == null)
            {
                // For a missing row the built-in values override the caller's default. For
                // example, GetIntSetting(u, Keys.MaxChats, 5) returns 1, not 5. Other keys,
                // DefaultFontSize included, return defaultVal.
                switch (varname)
                {
                    case Keys.MaxChats: retVal = 1; break;
                    case Keys.TextEncoding: retVal = 28591; break;
                    default: retVal = defaultVal; break;
                }
                return retVal;
            }
            else
            {
                // This mirrors the empty-value rule in GetSetting, so both readers give 28591 for
                // a blank TextEncoding.
                if ((entity.SettingValue.Length == 0) && (varname == Keys.TextEncoding))
                    return 28591;
            }

            // A failed TryParse sets retVal to 0, so the default has to be assigned again. For
            // example, a stored "10pt" yields defaultVal.
            if (!Int32.TryParse(entity.SettingValue, out retVal))
                retVal = defaultVal;
            return retVal;
        }

        /// <summary>
        /// Gets the bool setting.
        /// </summary>
        public static bool GetBoolSetting(Int32 userID, UserSettingEntity.Keys varname, bool defaultVal)
        {
            bool retVal = defaultVal;
            try
            {
                // Going through GetSetting means a missing row yields "" for most keys, which
                // fails to parse and so returns defaultVal.
                string settingValue = GetSetting(userID, varname);
                // TryParse writes false into retVal on failure, which is why the default is
                // assigned again afterwards.
                if (!Boolean.TryParse(settingValue, out retVal))
                    retVal = defaultVal;
            }
            catch { }
            return retVal;
        }

        /// <summary>
        /// Sets the setting for the provided key.
        /// </summary>
        public static void SetSetting(Int32 userID, UserSettingEntity.Keys varname, string val)
        {
            // The existing row is reused so that a write updates it instead of adding a second row
            // for the same user and name.
            UserSettingEntity entity = UserSettingEntityBase.Get(userID, varname.ToString());
            if (entity == null)
            {
                entity = new UserSettingEntity()
                {
                    UserID = userID,
                    SettingName = varname.ToString()
                };
            }
            entity.SettingValue = val;
            // The save comes before the event and cache steps, so the caches are cleared only
            // after the new value is stored. If Save throws, no event is logged and no cache is
            // cleared.
            entity.Save();

            bool boolVal;
            if (varname == Keys.AFK)
            {
                // The AFK event is logged only when the value parses as a boolean. A non-boolean
                // AFK value is still saved and still invalidates the caches, but without any
                // event.
                if (Boolean.TryParse(val, out boolVal))
                {
                    if (boolVal)
                    {
                        UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.User_StartAFK, userID, userID);
                    }
                    else
                    {
                        UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.User_StopAFK, userID, userID);
                    }
                }
                // Any write to AFK invalidates the shared AFK status cache, even if the value did
                // not change.
                BridaNix.Data.Caching.AFKStatusCache.InvalidateAFKStatuses();
            }

            // The whole user's cache entry is cleared on every write, whichever key changed.
            BridaNix.Data.Caching.UserSettingsCache.ClearForUser(userID);
        }

        /// <summary>
        /// Sets the setting for the provided key.
        /// </summary>
        public static void SetSetting(Int32 userID, UserSettingEntity.Keys varname, Int32 val)
        {
            // The integer is stored as its ToString() text, which GetIntSetting reads back with
            // Int32.TryParse.
            SetSetting(userID, varname, val.ToString());
        }

        /// <summary>
        /// Sets the setting for the provided key.
        /// </summary>
        public static void SetSetting(Int32 userID, UserSettingEntity.Keys varname, bool val)
        {
            // bool.ToString() produces "True" or "False", which Boolean.TryParse in GetBoolSetting
            // and in the AFK branch of SetSetting reads back.
            SetSetting(userID, varname, val.ToString());
        }
    }
}
