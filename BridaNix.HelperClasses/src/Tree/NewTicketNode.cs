/*
 * Tree node labelled by the "@NewTicket" string; a click in the browser opens the ticket form in
 * reply mode as a 900 by 650 popup.
 */
namespace BridaNix.HelperClasses.Tree
{
    public class NewTicketNode : PanelTreeNode, IClientSideNode
    {
        public override string ImageUrl { get { return ImagePath("newticket.gif"); } }

        public override string Text { get { return PanelTreeNode.GetString("@NewTicket"); } }

        public string ClientSideCommand
        {
            get
            {
                string url = EvbeDex.Web.WebPath.VirtualAppPath + "Tickets/frmTicket.aspx?popup=true&reply=true";
                return "OpenNewMessage('" + url + "', '900', '650');";
            }
        }
    }
}
