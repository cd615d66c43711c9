/*
 * Pairs a numeric comment type with its text, and is marked Serializable so instances can be
 * serialized.
 */
using System;
using BridaNix.Business;
namespace BridaNix.HelperClasses.SessionDataClasses
{
    [Serializable()]
    public class Comment
    {
        public int type;
        public string text = "";

        public Comment(int type, string text)
        {
            this.type = type;
            this.text = text;
        }
    }
}
