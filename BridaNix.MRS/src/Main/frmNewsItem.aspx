<%@ Page Language="C#" Inherits="BridaNix.MRS.Main.frmNewsItem" CodeBehind="frmNewsItem.aspx.cs" MasterPageFile="~/MasterPages/Horizon/CustomerEntry.master" %>
<%@ Register TagPrefix="news" Namespace="BridaNix.MRS.Main.NewsPanels" Assembly="BridaNix.MRS" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:BreadcrumbsPanel ID="BreadcrumbsPanel1" runat="server" />
    <table class="PortalColumns">
        <tr>
            <td class="PortalSide">
                <news:NewsActionsPanel ID="NewsActionsPanel1" runat="server" />
                <wp:LiveChatIndicator ID="LiveChatIndicator1" runat="server" />
            </td>
            <td class="PortalMain">
                <wp:TipTextPanel ID="TipTextPanel1" runat="server" />
                <news:NewsBodyPanel ID="NewsBodyPanel1" runat="server" />
                <news:NewsTranslationPanel ID="NewsTranslationPanel1" runat="server" />
            </td>
        </tr>
    </table>
</asp:Content>
