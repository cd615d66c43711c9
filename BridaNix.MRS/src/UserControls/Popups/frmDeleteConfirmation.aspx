<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmDeleteConfirmation" CodeBehind="frmDeleteConfirmation.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Label ID="InjectScript" runat="server" />
    <asp:Label ID="Label1" runat="server" />
    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
        <hc:SettingsHeader ID="txtNote" runat="server" Mode="RegularText" />
    </hc:SettingsContainer>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="CancelButton" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup('cancel');" />
    <ev:ButtonBarIcon ID="OkIcon" runat="server" ResourceIDGlobal="ButtonBar_OK" OnClick="ConfirmButton_Click" />
</asp:Content>
