/*
 * Saves chat channel events, giving each new row a rolling Uniquifier unless one is already set.
 * StoreEvent builds an event from its arguments and saves it.
 */
using System;
using System.Threading;

namespace BridaNix.Data
{
	[Serializable]
	public class ChatChannelEventLogEntity : ChatChannelEventLogEntityBase
	{

        private static int _NewUniquifier;
        protected static short NewUniquifier
        {
            get
            {
                // Interlocked.Increment gives each caller its own counter value, and the modulo
                // keeps the result between -9999 and 9999, so 10003 becomes 3.
                return (short)(Interlocked.Increment(ref _NewUniquifier) % 10000);
            }
        }

        public override void Save()
        {
            if (IsNewRow)
            {
                // Only a zero Uniquifier is replaced, so a value set earlier is kept.
                if (Uniquifier == 0)
                {
                    Uniquifier = NewUniquifier;
                }
            }

            base.Save();
        }

        public static ChatChannelEventLogEntity StoreEvent(EventTypeEntity.EventTypes eventType, ChatChannelEntity chatChannel, int UserIDTakingAction, BridaNix.Data.HelperClasses.InterfaceUsedTypes interfaceUsed, System.DateTime dtStamp)
        {
            if (UserIDTakingAction == 0)
            {
                // A zero acting user is stored as User_Queue in both user fields.
                UserIDTakingAction = BridaNix.Data.UserEntity.User_Queue;
            }

            var tmpChatChannelEventLog = new ChatChannelEventLogEntity
                                  {
                                      EventDateUTC = dtStamp,
                                      EventTypeID = (int)eventType,
                                      ChatChannelID = chatChannel.ChatChannelID,
                                      UserIDTakingAction = UserIDTakingAction,
                                      InterfaceUsed = (int)interfaceUsed,
                                      UserID = UserIDTakingAction
                                  };

            // Any exception from Save is discarded, and the entity is returned either way.
            try
            {
                tmpChatChannelEventLog.Save();
            }
            catch
            {
            }
            return tmpChatChannelEventLog;
        }
	}
}
