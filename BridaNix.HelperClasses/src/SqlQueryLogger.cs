/*
 * Provides HookEvent and DeleteQueryLogs as entry points whose bodies are empty, so calling either
 * does nothing.
 */
using BridaNix.HelperClasses.CustomerData;

namespace BridaNix.HelperClasses
{
    public static class SqlQueryLogger
    {
        public static void HookEvent()
        {
        }

        public static void DeleteQueryLogs()
        {
        }

        private static readonly object sqlLogLocker = new object();
    }
}
