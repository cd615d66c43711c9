/*
 * Options for a client-side tree view, serialized with JavaScriptSerializer. The Client*
 * properties carry ScriptIgnore and only read and write named entries in ClientCallbacks, so the
 * callbacks reach the client through that dictionary under keys such as onSelect and
 * onBeforeExpand.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace EvbeDex.HyperControls
{
    public class HyperTreeViewOptions
    {
        /// <summary>
        /// Defaults to the site root.
        /// </summary>
        public string imagePath = "/";

        public string ContextMenuID;

        public Dictionary<string, string> FunctionMap = new Dictionary<string, string>();
        public Dictionary<string, string> ClientCallbacks = new Dictionary<string, string>();

        [ScriptIgnore]
        public string ClientLoaded
        {
            // An unset key yields null rather than an exception. Setting null stores a null entry,
            // and the key stays in the serialized dictionary.
            get { return ClientCallbacks.ContainsKey("onInit") ? ClientCallbacks["onInit"] : null; }
            set { ClientCallbacks["onInit"] = value; }
        }

        [ScriptIgnore]
        public string ClientSelected
        {
            get { return ClientCallbacks.ContainsKey("onSelect") ? ClientCallbacks["onSelect"] : null; }
            set { ClientCallbacks["onSelect"] = value; }
        }

        [ScriptIgnore]
        public string ClientExpanding
        {
            get { return ClientCallbacks.ContainsKey("onBeforeExpand") ? ClientCallbacks["onBeforeExpand"] : null; }
            set { ClientCallbacks["onBeforeExpand"] = value; }
        }

        [ScriptIgnore]
        public string ClientExpanded
        {
            get { return ClientCallbacks.ContainsKey("onExpand") ? ClientCallbacks["onExpand"] : null; }
            set { ClientCallbacks["onExpand"] = value; }
        }

        [ScriptIgnore]
        public string ClientCollapsing
        {
            get { return ClientCallbacks.ContainsKey("onBeforeCollapse") ? ClientCallbacks["onBeforeCollapse"] : null; }
            set { ClientCallbacks["onBeforeCollapse"] = value; }
        }

        [ScriptIgnore]
        public string ClientCollapsed
        {
            get { return ClientCallbacks.ContainsKey("onCollapse") ? ClientCallbacks["onCollapse"] : null; }
            set { ClientCallbacks["onCollapse"] = value; }
        }

    }
}
