<%@ Page Language="C#" Inherits="BridaNix.MRS.Main.frmNews" CodeBehind="frmNews.cs" MasterPageFile="~/MasterPages/Horizon/CustomerEntry.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:BreadcrumbsPanel ID="BreadcrumbsPanel1" runat="server" />
    <table class="PortalColumns">
        <tr>
            <td class="PortalSide">
                <wp:ActionsSidePanel ID="ActionsSidePanel1" runat="server" />
                <wp:LiveChatIndicator ID="LiveChatIndicator1" runat="server" />
            </td>
            <td class="PortalMain">
                <wp:TipTextPanel ID="TipTextPanel1" runat="server" />
                <wp:NewsList ID="NewsList1" runat="server" />
            </td>
        </tr>
    </table>
</asp:Content>
