<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmDeleteConfirm" CodeBehind="frmDeleteConfirm.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Label ID="InjectScript" runat="server" />
    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
        <hc:SettingsHeader ID="txtNote" runat="server" Mode="RegularText" />
    </hc:SettingsContainer>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="CancelButton" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup(false);" />
    <ev:ButtonBarIcon ID="SaveButton" runat="server" ResourceIDGlobal="ButtonBar_OK" ClientSideScriptOnClick="ClosePopup(true);" />
</asp:Content>
