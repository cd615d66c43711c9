namespace EvbeDex.Web
{
    /// <summary>
    /// A function of one argument, used by the chart helper to pick a label or a value out of
    /// each data item.
    /// </summary>
    public delegate TResult EvbeDexFunc<T, TResult>(T arg);
}
