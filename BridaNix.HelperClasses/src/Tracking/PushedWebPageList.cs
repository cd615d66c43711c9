/*
 * Serializable state for one chat number that tracks which web pages were loaded or pushed.
 * CurrentPageIndex stays at -1 and LastAsyncCheckIn at DateTime.MinValue until they are set.
 */
using System;
using System.Collections.Generic;

namespace BridaNix.HelperClasses.Tracking
{
    [Serializable]
    public class PushedWebPageList
    {

        public bool HasWindowClosed = false;
        public string ChatNumber = "";
        public int CurrentPageIndex = -1;        
        public DateTime LastAsyncCheckIn = DateTime.MinValue;        
        public List<LoadedWebPage> LoadedWebPages = new List<LoadedWebPage>();
        public List<LoadedWebPage> NewlyLoadedWebPages = new List<LoadedWebPage>();        
        public List<string> PushedWebPages = new List<string>();

        public PushedWebPageList() { }

        public PushedWebPageList(string chatNumber) { ChatNumber = chatNumber; }
    }
}
