using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.HelperClasses.Tracking;

namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// This is a node for a who's on filter
    /// </summary>
    public class WhosOnFilterNode : CountablePanelTreeNodeBase
    {
        private readonly WhosOnFilterEntity filter;

        /// <summary>
        /// Gets or sets the cached count
        /// </summary>
        public int? Count { get; set; }

        /// <summary>
        /// This constructor
        /// </summary>
        /// <param name="filter">The filter shown by this node</param>
        public WhosOnFilterNode(WhosOnFilterEntity filter) {
            this.filter = filter;
        }

        /// <summary>
        /// Get the context for this node
        /// </summary>
        /// <returns>The context of the node</returns>
        public override NodeContextBase GetContext() {
            // The filter and brand ids decide which visitors the page lists for this node.
            var context = new WhosOnNodeContext(Text, WhosOnPageMode.Filtered)
            {
                FilterID = filter.FilterID,
                BrandID = filter.BrandID
            };
            return context;
        }

        /// <summary>
        /// This returns the count of visitors matching the filter.
        /// </summary>
        /// <returns>The count</returns>
        public override int GetCount() {
            // Only the first call counts visitors; later calls return the cached value until Count
            // is reset.
            if (!Count.HasValue) {
                Count = UserTrackingItemList.GetCurrent(filter.FilterID).Count;
            }
            return Count.Value;
        }

        /// <summary>
        /// The text node
        /// </summary>
        public override string Text
        {
            get {
                // Names starting with "@" are resource keys and are looked up for the current
                // language; other names are shown as entered.
                if (filter.FilterName.StartsWith("@")) {
                    return GetString(filter.FilterName);
                }
                return filter.FilterName;
            }
        }

        /// <summary>
        /// The URL of this node's image
        /// </summary>
        public override string ImageUrl
        {
            get { return ImagePath("folder.gif"); }
        }

        /// <summary>
        /// The URL this node navigates to
        /// </summary>
        public override string NavigateUrl
        {
            // The filter id goes into the query string so the page opens already filtered.
            get { return WebPath.VirtualAppPath + "WhosOn/frmWhosOn.aspx?filterId=" + filter.FilterID; }
        }
    }
}
