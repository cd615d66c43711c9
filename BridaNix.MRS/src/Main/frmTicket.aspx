<%@ Page Language="C#" Inherits="BridaNix.MRS.Main.frmTicket" CodeBehind="frmTicket.aspx.cs" MasterPageFile="~/MasterPages/Horizon/CustomerEntry.master" %>
<%@ Register TagPrefix="tp" Namespace="BridaNix.MRS.Main.TicketPanels" Assembly="BridaNix.MRS" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:BreadcrumbsPanel ID="BreadcrumbsPanel1" runat="server" />
    <table class="PortalColumns">
        <tr>
            <td class="PortalSide">
                <tp:TicketInfoPanel ID="TicketInfoPanel1" runat="server" />
                <tp:TicketActionsPanel ID="TicketActionsPanel1" runat="server" />
            </td>
            <td class="PortalMain">
                <wp:TipTextPanel ID="TipTextPanel1" runat="server" />
                <tp:TicketReplyForm ID="TicketReplyForm1" runat="server" />
                <tp:TicketCloseForm ID="TicketCloseForm2" runat="server" />
                <tp:TicketConversationWindow ID="TicketConversationWindow1" runat="server" />
            </td>
        </tr>
    </table>
</asp:Content>
