using System.Collections.Generic;

namespace EvbeDex.Events
{
    /// <summary>
    /// Runs one action of a hook: the inputs hold the values the user set for the action, with
    /// each #key# replaced by the value of the event argument of that key.
    /// </summary>
    /// <returns>false when the action could not do its work</returns>
    public delegate bool ActionEvent(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook);

    /// <summary>
    /// Receives what the event manager reports; level 1 is a failed action.
    /// </summary>
    public delegate void LogEvent(string operationLog, int logLevel);

    /// <summary>
    /// Stores the hooks each time they change.
    /// </summary>
    public delegate void SaveHooksEvent(List<EventHook> hooks, string groupID, int defaultsLoaded);

    /// <summary>
    /// Reads the stored hooks.
    /// </summary>
    public delegate EventManagerHooks LoadHooksEvent();
}
