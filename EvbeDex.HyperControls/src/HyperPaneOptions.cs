namespace EvbeDex.HyperControls
{
    /// <summary>
    /// Settings of one pane of a splitter, listed in HyperSplitterOptions.Panes; no caller sets
    /// any yet.
    /// </summary>
    [System.SerializableAttribute]
    public class HyperPaneOptions
    {
    }
}
