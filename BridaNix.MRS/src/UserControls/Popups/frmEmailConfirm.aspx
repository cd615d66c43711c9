<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmEmailConfirm" CodeBehind="frmEmailConfirm.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Label ID="InjectScript" runat="server" />
    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
        <hc:TextSetting ID="txtConfirm" runat="server" ReadOnly="true" />
    </hc:SettingsContainer>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="CancelButton" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup();" />
    <ev:ButtonBarIcon ID="ConfirmButton" runat="server" ResourceIDGlobal="ButtonBar_SendNow" Visible="false" />
</asp:Content>
