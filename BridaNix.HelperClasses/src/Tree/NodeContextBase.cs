using System;
using System.Linq;
using System.Web;
using EvbeDex.Web;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// This is an abstract node context uses to change from one module to the next
    /// </summary>
    [Serializable]
    public abstract class NodeContextBase
    {
        /// <summary>
        /// Gets the URL for this node's context.
        /// </summary>
        public abstract string GetUrl();
    }
}
