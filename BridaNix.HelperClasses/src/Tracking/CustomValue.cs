/*
 * Serializable record of one custom key/value pair, with the UTC time it was set and the page name
 * and URL. The constructor starts every string as empty and the time as DateTime.MinValue.
 */
using System;

namespace BridaNix.HelperClasses.Tracking
{
    [Serializable]
    public class CustomValue
    {
        public string Key { get; set; }

        public string Value { get; set; }

        public DateTime SetAtUtc { get; set; }

        public string PageName { get; set; }

        public string PageURL { get; set; }

        public CustomValue()
        {
            Key = String.Empty;
            Value = String.Empty;
            SetAtUtc = DateTime.MinValue;
            PageName = String.Empty;
            PageURL = String.Empty;
        }
    }
}
