/*
 * Serializable splitter settings: the list of panes and whether the splitter is horizontal.
 */
using System.Collections.Generic;

namespace EvbeDex.HyperControls
{
    [System.SerializableAttribute]
    public class HyperSplitterOptions
    {
        public List<HyperPaneOptions> Panes = new List<HyperPaneOptions>();
        public bool IsHorizontal = true;
    }
}
