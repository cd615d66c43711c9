<%@ Page Language="C#" Inherits="BridaNix.MRS.Content.frmKBSearch" CodeBehind="frmKBSearch.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SearchIcon" runat="server" ResourceIDGlobal="ButtonBar_Search" OnClick="SearchIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SettingsContainer runat="server">
        <hc:TextSetting ID="txtSearchString" runat="server" LabelResourceID="@SearchString" />
        <hc:DropDownSetting ID="ddlFolder" runat="server" LabelResourceID="@Folder" />
        <hc:DropDownSetting ID="ddlBrand" runat="server" LabelResourceID="@Brand" />
        <hc:DropDownSetting ID="ddlStatus" runat="server" LabelResourceID="@Status" />
        <ev:DateTimeRangeSetting ID="DateRangeCreated" runat="server" LabelResourceID="@DateCreated" />
        <ev:DateTimeRangeSetting ID="DateRangeLastModified" runat="server" LabelResourceID="DateModified" />
        <ev:DateTimeRangeSetting ID="DateRangeLastReview" runat="server" LabelResourceID="DateLastReviewed" />
        <hc:DropDownSetting ID="ddlMaxResults" runat="server" LabelResourceID="@MaxResults" />
    </hc:SettingsContainer>
</asp:Content>
