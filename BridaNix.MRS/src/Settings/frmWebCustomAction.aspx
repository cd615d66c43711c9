<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmWebCustomAction" CodeBehind="frmWebCustomAction.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveIcon_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" NavigateURL="frmWebCustomActions.aspx" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SettingsContainer ID="ActionContainer" runat="server">
        <hc:TextSetting ID="txtTitle" runat="server" LabelResourceID="ActionTitle" RequiresValue="true" />
        <hc:TextSetting ID="txtDescription" runat="server" LabelResourceID="@Description" />
        <hc:TextSetting ID="txtLinkUrl" runat="server" LabelResourceID="LinkURL" RequiresValue="true" />
        <hc:DropDownSetting ID="ddlLinkTarget" runat="server" LabelResourceID="LinkTarget" />
        <hc:DropDownSetting ID="ddlRole" runat="server" LabelResourceID="@RoleRequired" />
        <hc:NumberSetting ID="txtDisplayOrder" runat="server" LabelResourceID="DisplayOrder" />
        <hc:CheckBoxSetting ID="chkEnabled" runat="server" CheckBoxResourceID="EnableInInterface" />
        <hc:CheckBoxSetting ID="chkDisplayAsTab" runat="server" CheckBoxResourceID="DisplayAsTab" />
        <hc:CheckBoxSetting ID="chkAllBrands" runat="server" CheckBoxResourceID="AllBrands" />
        <hc:CheckBoxListSetting ID="chklistBrands" runat="server" LabelResourceID="@Brands" />
    </hc:SettingsContainer>
</asp:Content>
