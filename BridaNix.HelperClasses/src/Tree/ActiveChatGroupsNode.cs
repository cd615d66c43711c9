/*
 * Tree node that links to the active group lists settings page in chat mode, with a contacts icon
 * and a localized title. It only overrides PanelTreeNode's URL, image and text.
 */
using EvbeDex.Web;

namespace BridaNix.HelperClasses.Tree
{
    public class ActiveChatGroupsNode : PanelTreeNode
    {
        public override string NavigateUrl
        {
            get { return WebPath.VirtualAppPath + "Settings/frmActiveGroupLists.aspx?mode=chat"; }
        }

        public override string ImageUrl
        {
            get { return ImagePath("AllContacts.gif"); }
        }

        public override string Text
        {
            get { return GetString("Settings.frmActiveGroupLists_TitleChat"); }
        }
    }
}
