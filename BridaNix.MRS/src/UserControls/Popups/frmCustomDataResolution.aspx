<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmCustomDataResolution" CodeBehind="frmCustomDataResolution.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SettingsContainer runat="server">
        <hc:SettingsHeader ID="head1" runat="server" LabelResourceID="@CustomFields" />
    </hc:SettingsContainer>
    <asp:Table ID="tblCustomFieldConflicts" runat="server" />
    <asp:HiddenField ID="hdnDynamicControls" runat="server" />
    <asp:Label ID="lblOutput" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnSave" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup();" />
</asp:Content>
