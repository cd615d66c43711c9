<%@ Page Language="C#" Inherits="BridaNix.MRS.Main.frmTickets" CodeBehind="frmTickets.cs" MasterPageFile="~/MasterPages/Horizon/CustomerEntry.master" %>
<%@ Register TagPrefix="tp" Namespace="BridaNix.MRS.Main.TicketPanels" Assembly="BridaNix.MRS" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:BreadcrumbsPanel ID="BreadcrumbsPanel1" runat="server" />
    <table class="PortalColumns">
        <tr>
            <td class="PortalSide">
                <wp:CustomerLogin ID="CustomerLogin1" runat="server" />
                <tp:TicketListActionsPanel ID="TicketActionsPanel1" runat="server" />
                <tp:StartTicketPanel ID="StartTicketPanel1" runat="server" />
                <tp:TicketLookupBox ID="TicketLookupBox1" runat="server" />
                <tp:GetTicketListByEmail ID="GetTicketListByEmail1" runat="server" />
                <wp:LiveChatIndicator ID="LiveChatIndicator1" runat="server" />
            </td>
            <td class="PortalMain">
                <wp:TipTextPanel ID="TipTextPanel1" runat="server" />
                <tp:TicketGrid ID="TicketGrid1" runat="server" />
            </td>
        </tr>
    </table>
</asp:Content>
