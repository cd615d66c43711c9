<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmGenericMessage" CodeBehind="frmGenericMessage.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
        <hc:SettingsHeader ID="txtNote" runat="server" Mode="RegularText" />
    </hc:SettingsContainer>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnOK" runat="server" ResourceIDGlobal="ButtonBar_OK" ClientSideScriptOnClick="ClosePopup();" />
</asp:Content>
