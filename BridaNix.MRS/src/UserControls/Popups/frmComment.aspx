<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmComment" CodeBehind="frmComment.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Label ID="InjectScript" runat="server" />
    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
        <hc:DropDownSetting ID="ddlCommentType" runat="server" LabelResourceID="UserControls.Popups.frmComment_CommentType" />
    </hc:SettingsContainer>
    <hc:SettingsContainer ID="SettingsContainer2" runat="server">
        <hc:MultiLineTextSetting ID="txtNote" runat="server" LabelResourceID="@Note" />
    </hc:SettingsContainer>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup('cancel');" />
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" />
</asp:Content>
