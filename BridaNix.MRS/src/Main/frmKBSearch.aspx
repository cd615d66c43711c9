<%@ Page Language="C#" Inherits="BridaNix.MRS.Main.frmKBSearch" CodeBehind="frmKBSearch.aspx.cs" MasterPageFile="~/MasterPages/Horizon/CustomerEntry.master" %>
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
                <wp:KBSearch ID="KBSearch1" runat="server" />
                <wp:KBSearchResults ID="KBSearchResults2" runat="server" />
                <wp:KBPopularArticles ID="KBPopularArticles1" runat="server" />
            </td>
        </tr>
    </table>
</asp:Content>
