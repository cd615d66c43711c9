<%@ Page Language="C#" Inherits="BridaNix.MRS.Main.Default" CodeBehind="Default.aspx.cs" MasterPageFile="~/MasterPages/Horizon/CustomerEntry.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:BreadcrumbsPanel ID="BreadcrumbsPanel1" runat="server" />
    <table class="PortalColumns">
        <tr>
            <td class="PortalSide">
                <wp:CustomerLogin ID="CustomerLogin1" runat="server" />
                <wp:ImportantLinks ID="ImportantLinks1" runat="server" />
                <wp:RecentNews ID="RecentNews1" runat="server" />
                <wp:LiveChatIndicator ID="LiveChatIndicator1" runat="server" />
            </td>
            <td class="PortalMain">
                <wp:TipTextPanel ID="TipTextPanel1" runat="server" />
                <wp:CustomerActionButtons ID="CustomerActionButtons1" runat="server" />
                <wp:KBPopularArticles ID="KBPopularArticles1" runat="server" />
                <wp:KBRecentlyAddedArticles ID="KBRecentlyAddedArticles1" runat="server" />
            </td>
        </tr>
    </table>
</asp:Content>
