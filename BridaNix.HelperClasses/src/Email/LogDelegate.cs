namespace BridaNix.HelperClasses.Email
{
    /// <summary>
    /// Delegate method declaration for logging SMTP activity
    /// </summary>
    /// <param name="logLine">Log string to add to the log</param>
    public delegate void LogDelegate(string logLine);
}
