using System.Collections.Generic;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Tree
{
    /// <summary> Spool root folder node </summary>
    public class SpoolRootNode : PanelTreeNode, ISecurableTreeNode
    {
        public override string ImageUrl
        {
            get { return ImagePath("Spool.gif"); }
        }

        public override string Text
        {
            get { return GlobalStrings.Spool; }
        }

        public SpoolRootNode()
        {
            // Children come from GetChildren, so the spool folder always holds the outgoing and
            // incoming nodes.
            AddNodes(GetChildren);
        }

        public List<PanelTreeNode> GetChildren()
        {
            // Outgoing is listed before incoming, and the tree shows them in this order.
            List<PanelTreeNode> retVal = new List<PanelTreeNode>()
                                             {
                                                 new SpoolOutgoingNode(),
                                                 new SpoolIncomingNode(),
                                             };

            return retVal;
        }

        /// <summary>
        ///     Each node is required to specify roles that are allowed to have this node visible
        /// </summary>
        /// <remarks>The nodes can set this however they want i.e. dynamic, static, per user, etc.</remarks>
        public TreeNodeRoles[] Roles { get; set; }
    }

    /// <summary> Outgoing spool node </summary>
    public class SpoolOutgoingNode : PanelTreeNode
    {
        public override string ImageUrl
        {
            get { return ImagePath("AllMessages.gif"); }
        }

        public override string NavigateUrl
        {
            // dir=out selects the outgoing spool on the shared spool settings page.
            get { return WebPath.VirtualAppPath + "Settings/frmSpool.aspx?dir=out"; }
        }

        public override string Text
        {
            get { return GlobalStrings.Outgoing; }
        }
    }
}
