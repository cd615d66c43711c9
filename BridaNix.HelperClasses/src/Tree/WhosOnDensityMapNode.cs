/*
 * Leaf node linking to the who's-on density map page, labelled with a localized string and a globe
 * icon.
 */
namespace BridaNix.HelperClasses.Tree
{
    using System.Web;
    using EvbeDex.Web;

    public class WhosOnDensityMapNode : PanelTreeNode, ISecurableTreeNode
    {
        public override string Text
        {
            get { return GetString("@DensityMap"); }
        }
        public override string ImageUrl
        {
            get { return ImagePath("globe.gif"); }
        }
        public override string NavigateUrl
        {
            get { return WebPath.VirtualAppPath + "WhosOn/frmWhosOnDensityMap.aspx"; }
        }

        #region ISecurableTreeNode Members

        /// <summary>
        /// Settable role list required by ISecurableTreeNode; nothing in this class assigns a
        /// default.
        /// </summary>
        public TreeNodeRoles[] Roles { get; set; }

        #endregion
    }
}
