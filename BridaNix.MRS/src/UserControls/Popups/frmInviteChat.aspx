<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmInviteChat" CodeBehind="frmInviteChat.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Literal ID="InjectScript" runat="server" />
    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
        <hc:TextSetting ID="txtSendingMethod" runat="server" LabelResourceID="@SendingMethod" ReadOnly="true" />
        <hc:TextSetting ID="txtRecipients" runat="server" LabelResourceID="@Recipients" ReadOnly="true" />
        <hc:DropDownSetting ID="ddlAvailableGroups" runat="server" LabelResourceID="@Group" />
        <hc:MultiLineTextSetting ID="txtMessage" runat="server" LabelResourceID="@Message" />
    </hc:SettingsContainer>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
    <ev:ButtonBarIcon ID="btnSend" runat="server" ResourceIDGlobal="ButtonBar_Send" />
</asp:Content>
