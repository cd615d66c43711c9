/*
 * Builds a one-line summary of a user agent from its browser and platform parts, adding bot and
 * mobile markers; ToString passes the entity's own inherited properties to the same static
 * formatter, so both paths give the same text.
 */
using System;
using System.Text;

namespace BridaNix.Data
{
    [Serializable()]
    public class UserAgentEntity : UserAgentEntityBase
    {
        public static string GetUserAgentInfoString(string BrowserName, string BrowserVersion, string PlatformName, string PlatformVersion, bool IsBot, bool IsMobileDevice)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(BrowserName);

            if (BrowserVersion.HasValue())
                sb.AppendFormat(" {0}", BrowserVersion);

            if (PlatformName.HasValue())
            {
                sb.AppendFormat(" - {0}", PlatformName);
                // A platform version is written only after a platform name, so a version with no
                // name is dropped: X, 1.0, Y, 2, bot gives "X 1.0 - Y 2 [bot]".
                if (PlatformVersion.HasValue())
                    sb.AppendFormat(" {0}", PlatformVersion);
            }

            if (IsBot)
                sb.Append(" [bot]");

            if (IsMobileDevice)
                sb.Append(" [mobile]");

            return sb.ToString();
        }

        public override string ToString()
        {
            return GetUserAgentInfoString(BrowserName, BrowserVersion, PlatformName, PlatformVersion, IsBot, IsMobileDevice);
        }
    }
}
