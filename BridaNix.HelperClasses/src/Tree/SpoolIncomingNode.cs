/*
 * Leaf node linking to the spool settings page with dir=in, labelled with the global Incoming
 * string and an all-messages icon.
 */
namespace BridaNix.HelperClasses.Tree
{
    using EvbeDex.Web;
    using BridaNix.Data;

    public class SpoolIncomingNode : PanelTreeNode
    {
        public override string ImageUrl
        {
            get { return ImagePath("AllMessages.gif"); }
        }
        public override string NavigateUrl
        {
            get { return WebPath.VirtualAppPath + "Settings/frmSpool.aspx?dir=in"; }
        }
        public override string Text
        {
            get { return GlobalStrings.Incoming; }
        }
    }
}
