using EvbeDex.Web;
using Telerik.Web.UI;

namespace BridaNix.HelperClasses
{
    /// <summary>
    /// Tree node that carries viewing roles and resolves virtual navigation URLs
    /// </summary>
    public class RadTreeNodeTrack : RadTreeNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadTreeNodeTrack"/> class
        /// </summary>
        public RadTreeNodeTrack()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RadTreeNodeTrack"/> class
        /// </summary>
        /// <param name="text">The text the tree node display as</param>
        public RadTreeNodeTrack(string text)
            : base(text)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RadTreeNodeTrack"/> class
        /// </summary>
        /// <param name="text">The text the tree node display as</param>
        /// <param name="value">The value the tree node passes back as when we call NodeContext()</param>
        public RadTreeNodeTrack(string text, string value)
            : base(text, value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RadTreeNodeTrack"/> class
        /// </summary>
        /// <param name="text">The text the tree node display as</param>
        /// <param name="value">The value the tree node passes back as when we call NodeContext()</param>
        /// <param name="navigateUrl">The URL is either virtual (starts with ~/) or physical (passed directly to the browser) and is used for the HyperLink navigation</param>
        public RadTreeNodeTrack(string text, string value, string navigateUrl)
            : base(text, value, navigateUrl)
        {
            if (navigateUrl != null)
                NavigateUrl = navigateUrl;
        }

        /// <summary>
        /// The roles that can view this node
        /// </summary>
        public string Roles
        {
            get
            {
                // Missing attribute reads as an empty string, so callers can test or split Roles
                // without a null check.
                if (base.Attributes["Roles"] == null)
                    return "";
                return base.Attributes["Roles"];
            }
            // Stored in the node's Attributes collection rather than a field, so the value travels
            // with the RadTreeNode's own state handling.
            set { base.Attributes["Roles"] = value; }
        }

        /// <summary>
        /// Wrapper for RadTreeNode URL so that ~/ actually gives a correct virtual base path
        /// </summary>
        public new string NavigateUrl
        {
            // Reads back the resolved URL, not the "~/" form that was set.
            get { return base.NavigateUrl; }
            set
            {
                // Only a leading "~/" is treated as virtual; other URLs pass through unchanged.
                // Replace swaps every "~/" in the string, not just the prefix.
                if (value.StartsWith("~/"))
                    base.NavigateUrl = value.Replace("~/", WebPath.VirtualAppPath);
                else
                    base.NavigateUrl = value;
            }
        }
    }
}
