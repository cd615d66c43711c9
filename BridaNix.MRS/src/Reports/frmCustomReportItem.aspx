<%@ Page Language="C#" AutoEventWireup="false" Inherits="BridaNix.MRS.Reports.frmCustomReportItem" CodeBehind="frmCustomReportItem.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnSave" runat="server" ResourceIDGlobal="ButtonBar_OK" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UP1" runat="server">
        <ContentTemplate>
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:DropDownSetting ID="ddlReportItem" runat="server" LabelResourceID="@ReportItem" AutoPostBack="true" RequiresValue="true" />
                <hc:TextSetting ID="txtDisplayName" runat="server" LabelResourceID="@DisplayName" />
                <hc:DropDownSetting ID="ddlDateRange" runat="server" LabelResourceID="@DateRange" Visible="false" />
                <hc:DropDownSetting ID="ddlRows" runat="server" LabelResourceID="@Rows" Visible="false" />
                <hc:DropDownSetting ID="ddlSortBy" runat="server" LabelResourceID="@SortBy" Visible="false" />
                <hc:DropDownSetting ID="ddlSortOrder" runat="server" LabelResourceID="@Sort" Visible="false" />
                <hc:DropDownSetting ID="ddlChart" runat="server" LabelResourceID="@Chart" Visible="false" />
                <hc:DropDownSetting ID="ddlValue1" runat="server" LabelResourceID="@Value1" Visible="false" />
                <hc:DropDownSetting ID="ddlValue2" runat="server" LabelResourceID="@Value2" Visible="false" />
                <hc:DropDownSetting ID="ddlGroupBy" runat="server" LabelResourceID="@GroupBy" Visible="false" />
                <hc:DropDownSetting ID="ddlFilterBy" runat="server" LabelResourceID="@FilterBy" Visible="false" />
            </hc:SettingsContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
