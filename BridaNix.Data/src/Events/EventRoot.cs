/*
 * Holds one process-wide EventManager for firing events and managing hooks. Setup stores the
 * folder, creates the manager with SaveHooks and LoadHooks as its persistence callbacks, loads the
 * stored hooks and then registers actions and events. The hook and event accessors below all
 * depend on the manager Setup creates. FireEvent drops repeats per thread within a time window
 * before passing the arguments on. Hooks are kept in eventHooks.xml in that folder, written
 * through a temp file, with the previous copy kept as a backup.
 */
using System;
using System.Collections.Generic;
using EvbeDex.Events;

namespace BridaNix.Data.Events
{
    /// <summary>
    /// Provides the event object for the system
    /// </summary>
    public static class EventRoot
    {
        /// <summary>
        /// Created by Setup. FireEvent returns early while it is null; the accessors below expect
        /// it to be set.
        /// </summary>
        public static global::EvbeDex.Events.EventManager eventManager;
        /// <summary>
        /// Directory for eventHooks.xml and its temp and backup copies; the save and load callbacks
        /// build their paths from it.
        /// </summary>
        public static string Folder;

        /// <summary>
        /// The duplicate-filter state is per thread, so threads never suppress each other's events.
        /// On a thread's first call LastFireDate is DateTime.MinValue, so the elapsed time exceeds
        /// any window and the list gets created.
        /// </summary>
        [ThreadStatic]
        private static List<string> LastArgumentHashes;

        [ThreadStatic]
        private static DateTime LastFireDate;

        [ThreadStatic]
        private static string LastUniquifier;

        public static void FireEvent(int uniquifier, EvreRaEventTypes eventType, string argumentHash, List<EventArgument> arguments)
        {
            // Int keys become strings, so 5 and "5" count as the same uniquifier.
            FireEvent(uniquifier.ToString(), eventType, argumentHash, arguments);
        }

        public static void FireEvent(string uniquifier, EvreRaEventTypes eventType, string argumentHash, List<EventArgument> arguments)
        {
            FireEvent(uniquifier, eventType, argumentHash, arguments, 15);
        }

        public static void FireEvent(string uniquifier, EvreRaEventTypes eventType, string argumentHash, List<EventArgument> arguments, int totalSeconds)
        {
            // With the event system switched off (or its setup failed) there is nothing to fire.
            if (eventManager == null)
                return;

            // A new uniquifier or a gap longer than totalSeconds starts a fresh window and forgets
            // earlier hashes. Example with 15: the same key at t=0, 10 and 20 stays in one window
            // because each gap is 10 seconds; a call at t=40 resets it.
            if (LastUniquifier != uniquifier || (DateTime.UtcNow - LastFireDate).TotalSeconds > totalSeconds)
            {
                LastUniquifier = uniquifier;
                LastArgumentHashes = new List<string>();
            }

            // Updated on every call, suppressed ones included, so a steady stream of repeats keeps
            // the window open.
            LastFireDate = DateTime.UtcNow;
            // The numeric event type prefix keeps equal hashes of different types apart, and
            // lowercasing makes the match case-insensitive, e.g. type 3 with "ABC" becomes
            // "3_abc".
            argumentHash = ((int)eventType) + "_" + argumentHash.ToLowerInvariant();
            if (LastArgumentHashes.Contains(argumentHash))
                return;
            else
                LastArgumentHashes.Add(argumentHash);

            // The caller's list is changed: a constraintkey argument carrying the uniquifier is
            // appended before firing.
            arguments.Add(new EventArgumentString("constraintkey", uniquifier));
            eventManager.FireEvent((int)eventType, arguments);
        }

        /// <summary>
        /// If anything fails here the error is reported to the logger and not thrown, and
        /// eventManager may be left null or only partly registered.
        /// </summary>
        public static void Setup(string folder, LogEvent logger)
        {
            try
            {
                // Set before the manager is created because SaveHooks and LoadHooks read it.
                Folder = folder;
                eventManager = new EventManager(logger, SaveHooks, LoadHooks);

                eventManager.LoadHooks();

                RegisterActions();
                RegisterEvents();
            }
            catch (Exception ex)
            {
                // Report the failure but don't throw, so the rest of the system still starts
                if (logger != null)
                    logger(string.Format("Setting up the event system from {0} failed: {1}", folder, ex), 1);
            }
        }

        private static void RegisterActions()
        {
            EventRegistration.RegisterActions(eventManager);
        }

        private static void RegisterEvents()
        {
            EventRegistration.RegisterEvents(eventManager);
        }

        /// <summary>
        /// Writes to a temp file first, then CommitTempFile swaps it in, so the old eventHooks.xml
        /// becomes eventHooks_bak.xml.
        /// </summary>
        private static void SaveHooks(List<EventHook> Hooks, string groupID, int defaultsLoaded)
        {
            string filename = System.IO.Path.Combine(Folder, "eventHooks.xml");
            string temp = System.IO.Path.Combine(Folder, "eventHooks_temp.xml");
            string backup = System.IO.Path.Combine(Folder, "eventHooks_bak.xml");

            XmlSerializer.SerializeHooksToDisk(Hooks, temp);

            CommitTempFile(temp, backup, filename);
        }

        private static EventManagerHooks LoadHooks()
        {
            // The hook set is bound to the manager that Setup has just created.
            EventManagerHooks Hooks = new EventManagerHooks(eventManager);
            string filename = System.IO.Path.Combine(Folder, "eventHooks.xml");

            XmlSerializer.DeserializeHooksFromDisk(filename, new List<int>(), ref Hooks);

            return Hooks;
        }

        public static void RemoveEventHook(string guid)
        {
            eventManager.UnhookEvent(guid);
        }

        public static void AddEventHook(EventHook hook)
        {
            eventManager.HookEvent(hook);
        }

        public static List<EventHook> GetEventHooksByOwner(int? owner)
        {
            // A null owner is passed as the empty string; otherwise the owner number as text, e.g.
            // 7 becomes "7".
            return eventManager.GetHooksByOwner(owner.HasValue ? owner.Value.ToString() : "");
        }

        public static List<string> GetEventCategories(bool systemLevel)
        {
            List<string> categories = new List<string>();
            List<int> OwnerList = new List<int>();

            // Errors are swallowed; if fetching fails, the empty list created above is returned.
            try
            {
                categories = eventManager.GetCategories(systemLevel, false, false, OwnerList);
                categories.Sort();
            }
            catch { }

            return categories;
        }

        public static EventHook GetEventHookByGuid(string guid)
        {
            return eventManager.GetHookByGuid(guid);
        }

        public static List<global::EvbeDex.Events.Event> GetEventsByCategory(string category)
        {
            List<int> owners = new List<int>();
            List<global::EvbeDex.Events.Event> Events = eventManager.GetEvents(category, owners);

            return Events;
        }

        public static Dictionary<int, global::EvbeDex.Events.Event> GetEventList()
        {
            return eventManager.GetEventListClone();
        }

        public static global::EvbeDex.Events.Event GetEventByGuid(string guid)
        {
            return eventManager.GetEvent(guid);
        }

        #region Helper Functions
        /// <summary>
        /// Commits the temporary file to the main file and backs it up first
        /// </summary>
        /// <param name="TempFilename"></param>
        /// <param name="BackupFilename"></param>
        /// <param name="ActualFilename"></param>
        public static bool CommitTempFile(string TempFilename, string BackupFilename, string ActualFilename)
        {
            try
            {
                // With no temp file nothing is moved, yet the method still returns true.
                if (System.IO.File.Exists(TempFilename))
                {
                    // The old backup is deleted first because File.Move throws when the target
                    // exists, and the current file must take the backup name.
                    if (System.IO.File.Exists(BackupFilename))
                        System.IO.File.Delete(BackupFilename);

                    if (System.IO.File.Exists(ActualFilename))
                        System.IO.File.Move(ActualFilename, BackupFilename);

                    // If this move throws after the previous one succeeded, false is returned with
                    // only the backup and temp files present.
                    System.IO.File.Move(TempFilename, ActualFilename);
                }
            }
            catch (Exception)
            {
                // Pretend that nothing was saved so that the service won't fail
                return false;
            }

            return true;
        }
        #endregion
    }
}
