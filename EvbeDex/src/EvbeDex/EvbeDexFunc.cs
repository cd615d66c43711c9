namespace EvbeDex
{
    /// <summary>
    /// A function of one argument, used by the chart helpers of 008 and the report engine to pick a
    /// label or a value out of each data item.
    /// </summary>
    public delegate TResult EvbeDexFunc<T, TResult>(T arg);
}
