<%@ Page Language="C#" Inherits="BridaNix.MRS.Content.frmNewsItemSearch" CodeBehind="frmNewsItemSearch.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SearchIcon" runat="server" ResourceIDGlobal="ButtonBar_Search" OnClick="SearchIcon_Click" />
    <ev:ButtonBarIcon ID="ClearSearchIcon" runat="server" ResourceIDGlobal="ButtonBar_Clear" OnClick="ClearSearchIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
        <hc:TextSetting ID="txtSearchString" runat="server" LabelResourceID="@SearchString" />
        <hc:DropDownSetting ID="ddlBrand" runat="server" LabelResourceID="@Brand" />
        <hc:DropDownSetting ID="ddlStatus" runat="server" LabelResourceID="@Status" />
        <ev:DateTimeRangeSetting ID="DateRange" runat="server" LabelResourceID="@EventDate" />
        <hc:DropDownSetting ID="ddlMaxResults" runat="server" LabelResourceID="@MaxResults" />
    </hc:SettingsContainer>
</asp:Content>
