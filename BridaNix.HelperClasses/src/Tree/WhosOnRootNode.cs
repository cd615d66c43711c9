#region

using System.Data.SqlClient;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;
using BridaNix.HelperClasses.Tracking;

#endregion

namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// Provides all visitors node information for cansdk tree
    /// </summary>
    public class WhosOnRootNode : CountablePanelTreeNodeBase
    {
        /// <summary>
        /// Gets the base context for the node
        /// </summary>
        /// <returns>Node context for the present node</returns>
        public override NodeContextBase GetContext()
        {
            // Opens the visitors page in root mode, labelled with this node's text.
            return new WhosOnNodeContext(Text, WhosOnPageMode.Root);
        }

        /// <summary>
        /// Gets the visitor count for the node
        /// </summary>
        /// <returns>Count</returns>
        public override int GetCount()
        {
            // The count is all visitors currently tracked, read fresh on every call.
            return UserTrackingItemList.GetCurrent().Count;
        }

        /// <summary>
        /// Gets the text of the node
        /// </summary>
        public override string Text
        {
            // A localized string key rather than literal text.
            get { return GetString("@AllVisitors"); }
        }

        /// <summary>
        /// Gets the icon for display in the tree node
        /// </summary>
        public override string ImageUrl
        {
            get { return ImagePath("globe.gif"); }
        }
    }
}
