<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmCannedReplyCategory" CodeBehind="frmCannedReplyCategory.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Label ID="InjectScript" runat="server" />
    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
        <hc:TextSetting ID="txtTitle" runat="server" LabelResourceID="@Name" />
        <hc:DropDownSetting ID="ddlParentCategory" runat="server" LabelResourceID="@ParentFolder" />
    </hc:SettingsContainer>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveButton_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup()" />
</asp:Content>
