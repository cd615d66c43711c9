using System.Collections.Generic;

namespace EvbeDex.Events
{
    /// <summary>
    /// The hooks of an event manager, as they are loaded and stored.
    /// </summary>
    public class EventManagerHooks
    {
        public EventManager Manager { get; private set; }
        public List<EventHook> Hooks { get; private set; }

        public EventManagerHooks(EventManager manager)
        {
            Manager = manager;
            Hooks = new List<EventHook>();
        }
    }
}
