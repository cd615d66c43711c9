<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmLogout" CodeBehind="frmLogout.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Label ID="InjectScript" runat="server" />
    <hc:SettingsContainer ID="LogoutContainer" runat="server">
        <hc:CheckBoxSetting ID="chkStopTickets" runat="server" />
        <hc:CheckBoxSetting ID="chkHandoffTickets" runat="server" />
        <hc:CheckBoxSetting ID="chkStopChats" runat="server" />
        <hc:CheckBoxSetting ID="chkHandoffChats" runat="server" />
        <hc:TextSetting ID="txtRedistributeChatWarning" runat="server" />
    </hc:SettingsContainer>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="CompleteLogoutButton" runat="server" ResourceIDGlobal="@LogOut" OnClick="OKButton_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup();" />
</asp:Content>
