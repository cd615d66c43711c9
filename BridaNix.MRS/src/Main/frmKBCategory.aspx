<%@ Page Language="C#" Inherits="BridaNix.MRS.Main.frmKBCategory" CodeBehind="frmKBCategory.aspx.cs" MasterPageFile="~/MasterPages/Horizon/CustomerEntry.master" %>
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
                <wp:KBAllArticles ID="KBAllArticles1" runat="server" />
                <asp:PlaceHolder ID="SubFolderArticlesPlaceholder" runat="server" />
            </td>
        </tr>
    </table>
</asp:Content>
