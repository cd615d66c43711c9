namespace EvbeDex.Common.Logging
{
    /// <summary>
    /// How much a log records, from least to most. A line added with a level is written when
    /// the log's own level is at least that high: a log set to High writes Normal and High
    /// lines, and one set to TransactionalDebug writes everything.
    /// </summary>
    public enum LogLevels
    {
        None = 0,
        Event = 1,
        Normal = 2,
        High = 3,
        TransactionalDebug = 4
    }
}
