<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmAddFavoriteReport" CodeBehind="frmAddFavoriteReport.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="AddFavoriteButton" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="OKButton_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup();" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Label ID="InjectScript" runat="server" />
    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
        <hc:TextSetting ID="txtReportItem" runat="server" LabelResourceID="@ReportItem" ReadOnly="true" />
        <hc:TextSetting ID="txtName" runat="server" LabelResourceID="@Name" />
        <hc:DropDownSetting ID="ddlDateRange" runat="server" LabelResourceID="@DateRange" />
        <hc:DropDownSetting ID="ddlRows" runat="server" LabelResourceID="@Rows" Visible="false" />
        <hc:DropDownSetting ID="ddlSortBy" runat="server" LabelResourceID="@SortBy" Visible="false" />
        <hc:DropDownSetting ID="ddlSortOrder" runat="server" LabelResourceID="@Sort" Visible="false" />
        <hc:DropDownSetting ID="ddlChart" runat="server" LabelResourceID="@Chart" Visible="false" />
        <hc:DropDownSetting ID="ddlValue1" runat="server" LabelResourceID="@Value1" Visible="false" />
        <hc:DropDownSetting ID="ddlValue2" runat="server" LabelResourceID="@Value2" Visible="false" />
        <hc:DropDownSetting ID="ddlGroupBy" runat="server" LabelResourceID="@GroupBy" Visible="false" />
        <hc:DropDownSetting ID="ddlFilterBy" runat="server" LabelResourceID="@FilterBy" Visible="false" />
    </hc:SettingsContainer>
</asp:Content>
