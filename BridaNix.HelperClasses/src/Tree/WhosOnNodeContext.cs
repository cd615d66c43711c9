namespace BridaNix.HelperClasses.Tree
{
    using System;
    using System.Text;
    using EvbeDex.Web;
    using BridaNix.Business;
    using BridaNix.HelperClasses.Tracking;

    /// <summary>
    /// Tree node context for the Who's On panel. The mode fixes which page the node links to and
    /// which visitor list it counts.
    /// </summary>
    [Serializable]
    public class WhosOnNodeContext : NodeContextBase
    {
        #region Fields

        private readonly WhosOnPageMode mode;

        #endregion

        #region Properties

        /// <summary>
        /// Gets and Sets which Filter to limit to
        /// </summary>
        public int? FilterID { get; set; }

        /// <summary>
        /// Gets and sets the noCountText
        /// </summary>
        public string NoCountText { get; set; }

        /// <summary>
        /// Gets or sets the brand ID
        /// </summary>
        public int? BrandID { get; set; }
        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WhosOnNodeContext"/> class.
        /// </summary>
        /// <param name="noCountText">A string to replace when a "0" count is given.</param>
        /// <param name="mode">An enum containing the possibilites for what type of Whos on panel tree has been selected</param>
        public WhosOnNodeContext(string noCountText, WhosOnPageMode mode)
        {
            NoCountText = noCountText;
            this.mode = mode;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Root and Filtered share one page. Filtered only adds a filterId query when FilterID is
        /// set. NA gives an empty string rather than a link, and any other mode value throws.
        /// </summary>
        public override string GetUrl()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(WebPath.VirtualAppPath);
            switch (mode)
            {
                case WhosOnPageMode.RemovedUsers:
                    sb.Append("WhosOn/frmWhosOn.aspx?mode=removedItems");
                    break;
                case WhosOnPageMode.Filtered:
                    sb.Append("WhosOn/frmWhosOn.aspx");
                    if (FilterID.HasValue)
                    {
                        sb.AppendFormat("?filterId={0}", FilterID);
                    }

                    break;
                case WhosOnPageMode.Root:
                    sb.Append("WhosOn/frmWhosOn.aspx");
                    break;
                case WhosOnPageMode.NA:
                    return string.Empty;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the number of visitors to show beside the node. Modes with nothing to count
        /// return 0.
        /// </summary>
        public int GetCount()
        {
            // A set BrandID takes precedence over the mode, but the count still reads
            // FilterID.Value. This branch therefore throws when BrandID is set and FilterID is
            // null.
            if (BrandID.HasValue)
            {
                return UserTrackingItemList.GetCurrent(FilterID.Value).Count;
            }

            switch (mode)
            {
                case WhosOnPageMode.RemovedUsers:
                    return UserTrackingItemList.GetRemovedUsers().Count;
                case WhosOnPageMode.Filtered:
                    if (FilterID.HasValue)
                    {
                        return UserTrackingItemList.GetCurrent(FilterID.Value).Count;
                    }

                    // A Filtered node without a FilterID falls through and reports 0.
                    break;
                case WhosOnPageMode.Root:
                    return UserTrackingItemList.GetCurrent().Count;
            }

            return 0;
        }

        #endregion
    }
}
