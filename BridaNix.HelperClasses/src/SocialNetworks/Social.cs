/*
 * A value type holding a social network's short name, display name, image file and URL. Only Url
 * has a public setter, and the constructor chains to this() so every auto-property is assigned.
 */
namespace BridaNix.HelperClasses.SocialNetworks
{
    public struct Social
    {
        public Social(string shortName, string displayName, string imagefile, string url) : this()
        {
            ShortName = shortName;
            DisplayName = displayName;
            ImageFile = imagefile;
            Url = url;
        }

        public string ShortName { get; private set; }
        public string DisplayName { get; private set; }
        public string ImageFile { get; private set; }
        public string Url { get;  set; }
    }
}
