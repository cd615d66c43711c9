/*
 * A serializable record of a loaded web page, given a fresh 32-hex-digit GUID on construction.
 */
using System;

namespace BridaNix.HelperClasses.Tracking
{
    [Serializable()]
    public class LoadedWebPage
    {
        public string WebPage = "";
        public bool IsClosed = false;

        public LoadedWebPage()
        {
            this.GUID = System.Guid.NewGuid().ToString("N");
        }

        public string GUID { get; set; }
    }
}
