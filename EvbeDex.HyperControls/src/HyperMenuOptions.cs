using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// Options for a menu, passed to the browser as JSON; the Client* properties are marked
    /// ScriptIgnore so only the ClientCallbacks dictionary they write into is sent.
    /// </summary>
    public class HyperMenuOptions
    {
        public bool ClearFloat = false;
        public bool IsContextMenu = false;

        /// <summary>
        /// The client-side callback run when the page loads. 
        /// </summary>
        [ScriptIgnore()]
        public string ClientLoaded
        {
            // Returns null when no callback was set, rather than throwing on the missing key.
            get { return ClientCallbacks.ContainsKey("onInit") ? ClientCallbacks["onInit"] : null; }
            // The Client* setters write straight into ClientCallbacks, so setting the property and
            // editing the dictionary key by hand act on the same entry; the last write wins.
            set { ClientCallbacks["onInit"] = value; }
        }

        /// <summary>
        /// The client-side callback run when an item is clicked in the Menu. 
        /// </summary>
        [ScriptIgnore()]
        public string ClientClicked
        {
            get { return ClientCallbacks.ContainsKey("onClick") ? ClientCallbacks["onClick"] : null; }
            set { ClientCallbacks["onClick"] = value; }
        }

        /// <summary>
        /// The client-side callback run before the menu is opened.
        /// </summary>
        [ScriptIgnore()]
        public string ClientOpening
        {
            get { return ClientCallbacks.ContainsKey("onBeforeShow") ? ClientCallbacks["onBeforeShow"] : null; }
            set { ClientCallbacks["onBeforeShow"] = value; }
        }

        /// <summary>
        /// The client-side callback run after the menu is opened.
        /// </summary>
        [ScriptIgnore()]
        public string ClientOpened
        {
            get { return ClientCallbacks.ContainsKey("onShow") ? ClientCallbacks["onShow"] : null; }
            set { ClientCallbacks["onShow"] = value; }
        }

        /// <summary>
        /// The client-side callback run after the menu is closed.
        /// </summary>
        [ScriptIgnore()]
        public string ClientClosed
        {
            get { return ClientCallbacks.ContainsKey("onHide") ? ClientCallbacks["onHide"] : null; }
            set { ClientCallbacks["onHide"] = value; }
        }

        /// <summary>
        /// The number of milliseconds after the menu is collapsed to collapse the submenu items
        /// </summary>
        public int CollapseDelay = 300;

        /// <summary>
        /// Enable drop shadows
        /// </summary>
        public bool DropShadows = true;

        /// <summary>
        /// Keyed by node client id; filled by HyperTreeViewNodeCollection.BuildFunctionMap with
        /// each node's client-side command.
        /// </summary>
        public Dictionary<string, string> FunctionMap = new Dictionary<string, string>();
        public Dictionary<string, string> ClientCallbacks = new Dictionary<string, string>();
    }
}
