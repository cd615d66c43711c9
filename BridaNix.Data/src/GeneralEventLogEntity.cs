using System;
using BridaNix.Data.HelperClasses;

namespace BridaNix.Data
{
    [Serializable]
    public class GeneralEventLogEntity : GeneralEventLogEntityBase
    {
        /// <summary>
        /// Contains the value for the current new uniquifier value.  Access this value with the NewUniquifier property.
        /// <seealso cref="NewUniquifier"/>
        /// </summary>
        private static int _NewUniquifier;

        /// <summary>
        /// Gets the next uniquifier as a signed 16-bit integer.  Uses value and modulus for concurrency issues.
        /// </summary>
        protected static Int16 NewUniquifier { get { return (Int16)(System.Threading.Interlocked.Increment(ref _NewUniquifier) % 10000); } }

        /// <summary>
        /// Retrieves the relative path to the icon for this style of log entry
        /// </summary>
        public string IconFilename { get { return ""; } }

        /// <summary>
        /// Expose a description
        /// </summary>
        public string Description { get { return EventTypeEntity.Get(this.EventTypeID).DisplayName; } }

        /// <summary>
        /// Fills in a uniquifier before the base save when the row is new.
        /// </summary>
        public override void Save()
        {
            if (this.IsNewRow)
            {
                // Only a new row with no uniquifier already set gets one, so an explicitly
                // assigned value is never overwritten and an existing row keeps its stored value
                // on re-save.
                if (this.Uniquifier == 0)
                {
                    this.Uniquifier = NewUniquifier;
                }
            }

            base.Save();
        }

        /// <summary>
        /// Stores the information in the database that the given event occured at this given time.
        /// <seealso cref="EventTypeEntity.EventTypes"></seealso>
        /// </summary>
        /// <param name="eventType">One of the EventTypeEntity.EventTypes constants describing what happened</param>
        /// <param name="UserIDTakingAction">Specifies the UserID of the user who is logged in and performed this action.  Specify 0 if users are disabled.</param>
        public static GeneralEventLogEntity StoreEvent(EventTypeEntity.EventTypes eventType, int UserIDTakingAction, InterfaceUsedTypes interfaceUsed, int DepartmentID, int GroupID, int UserID)
        {

            // A zero caller is logged as the queue user, so the logged acting user is never 0.
            if (UserIDTakingAction == 0)
            {
                UserIDTakingAction = UserEntity.User_Queue;
            }
            //Creates a new LogEntity that with all the information and stores it
            GeneralEventLogEntity entry = new GeneralEventLogEntity();
            entry.EventDateUTC = BridaNix.Data.Utilities.DateTimeProxy.UtcNow;
            entry.EventTypeID = (int)eventType;
            entry.DepartmentID = DepartmentID;
            entry.GroupID = GroupID;
            entry.UserIDTakingAction = UserIDTakingAction;
            entry.InterfaceUsed = (int)interfaceUsed;
            entry.UserID = UserID;
            // Save failures are swallowed on purpose so logging can never break the action being
            // logged; the returned entry may therefore be unsaved.
            try
            {
                entry.Save();
            }
            catch
            {
            }
            return entry;
        }
    }
}
