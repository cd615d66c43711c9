<%@ Page Language="C#" Inherits="BridaNix.MRS.Chat.frmChatSearch" CodeBehind="frmChatSearch.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SearchIcon" runat="server" ResourceIDGlobal="ButtonBar_Search" OnClick="SearchIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SettingsContainer runat="server">
        <hc:SettingsHeader ID="CriteriaNote" runat="server" Mode="RegularText" />
        <hc:TextSetting ID="txtChatNumber" runat="server" LabelResourceID="@ChatNumber" />
        <hc:TextSetting ID="txtCustomerName" runat="server" />
        <hc:TextSetting ID="txtSearchString" runat="server" />
        <hc:DropDownSetting ID="ddlDepartment" runat="server" LabelResourceID="@Department" />
        <hc:DropDownSetting ID="ddlStatus" runat="server" LabelResourceID="@Status" />
        <hc:DropDownSetting ID="ddlSortOrder" runat="server" />
    </hc:SettingsContainer>
</asp:Content>
