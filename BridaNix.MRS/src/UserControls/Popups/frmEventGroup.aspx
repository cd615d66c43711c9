<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmEventGroup" CodeBehind="frmEventGroup.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveButton" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="CancelButton" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup()" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SettingsContainer ID="NoteContainer" runat="server">
        <hc:SettingsHeader ID="txtNote" runat="server" Mode="RegularText" Visible="false" />
    </hc:SettingsContainer>
    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
        <hc:TextSetting ID="txtOldFolderName" runat="server" LabelResourceID="@EventGroup" ReadOnly="true" />
        <hc:TextSetting ID="txtFolderName" runat="server" LabelResourceID="@Name" />
        <hc:DropDownSetting ID="ddlParent" runat="server" LabelResourceID="@Type" Visible="false" />
    </hc:SettingsContainer>
</asp:Content>
