<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmBrandDeletePopup" CodeBehind="frmBrandDeletePopup.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <table class="SettingsContainer">
        <hc:SettingsHeader ID="hdrSelectText" runat="server" LabelResourceID="SelectWhatToDoWithTheFollowing" Mode="RegularText" />
        <hc:DropDownSetting ID="ddlDepartments" runat="server" LabelResourceID="@Departments" RequiresValue="true" />
        <hc:DropDownSetting ID="ddlKbArticles" runat="server" LabelResourceID="KBArticles" RequiresValue="true" />
        <hc:DropDownSetting ID="ddlNewsItems" runat="server" LabelResourceID="@NewsItems" RequiresValue="true" />
        <hc:DropDownSetting ID="ddlUserLinks" runat="server" LabelResourceID="CustomLinks" RequiresValue="true" />
    </table>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="OkButton" runat="server" ResourceIDGlobal="ButtonBar_OK" />
    <ev:ButtonBarIcon ID="CancelButton" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup()" />
</asp:Content>
