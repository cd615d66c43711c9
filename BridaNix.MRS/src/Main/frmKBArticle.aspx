<%@ Page Language="C#" Inherits="BridaNix.MRS.Main.frmKBArticle" CodeBehind="frmKBArticle.aspx.cs" MasterPageFile="~/MasterPages/Horizon/CustomerEntry.master" %>
<%@ Register TagPrefix="kb" Namespace="BridaNix.MRS.Main.KBPanels" Assembly="BridaNix.MRS" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:BreadcrumbsPanel ID="BreadcrumbsPanel1" runat="server" />
    <table class="PortalColumns">
        <tr>
            <td class="PortalSide">
                <kb:KBInfoPanel ID="KBInfoPanel1" runat="server" />
                <kb:KBActionsPanel ID="KBActionsPanel1" runat="server" />
                <kb:KBRateArticlePanel ID="KBRateArticlePanel1" runat="server" />
                <wp:SocialNetworkPart ID="SocialNetworkPart1" runat="server" />
            </td>
            <td class="PortalMain">
                <wp:TipTextPanel ID="TipTextPanel1" runat="server" />
                <kb:KBContentPanel ID="KBContentPanel1" runat="server" />
                <kb:KBRelatedItemsPanel ID="KBRelatedItemsPanel2" runat="server" />
                <kb:KBTranslationsPanel ID="KbTranslationsPanel1" runat="server" />
                <kb:KBCommentsPanel ID="KBCommentsPanel1" runat="server" />
            </td>
        </tr>
    </table>
</asp:Content>
