<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmLiveChatLinkHtml" CodeBehind="frmLiveChatLinkHtml.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Back" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SettingsContainer ID="HtmlContainer" runat="server">
        <hc:MultiLineTextSetting ID="txtHead" runat="server" LabelResourceID="~Settings.frmLiveChatLink_PutInHead" Rows="4" />
        <hc:MultiLineTextSetting ID="txtImage" runat="server" LabelResourceID="~Settings.frmLiveChatLink_PutInPlaceOfImage" Rows="4" />
        <hc:TextSetting ID="txtReplaceIDTag" runat="server" ReadOnly="true" />
    </hc:SettingsContainer>
</asp:Content>
