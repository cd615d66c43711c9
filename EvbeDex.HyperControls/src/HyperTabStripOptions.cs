/*
 * Plain data holder for tab strip options, serialized with JavaScriptSerializer; member names
 * become the JSON keys.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;

namespace EvbeDex.HyperControls
{
    public class HyperTabStripOptions
    {
        /// <summary>
        /// A view over ClientCallbacks["onTabChanged"], null when unset; ScriptIgnore keeps it out
        /// of the JSON so the callback appears only once, inside ClientCallbacks.
        /// </summary>
        [ScriptIgnore]
        public string TabChanged { get { return ClientCallbacks.ContainsKey("onTabChanged") ? ClientCallbacks["onTabChanged"] : null; } set { ClientCallbacks["onTabChanged"] = value; } }

        public Dictionary<string, string> FunctionMap = new Dictionary<string, string>();
        public Dictionary<string, string> PageViewMap = new Dictionary<string, string>();
        public Dictionary<string, string> ClientCallbacks = new Dictionary<string, string>();
        public string MultiPageClientID = null;

        // options: onTabChanged: function
    }

}
