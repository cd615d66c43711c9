<%@ Page Language="C#" Inherits="BridaNix.MRS.Reports.ViewReport" CodeBehind="ViewReport.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="st" TagName="ReportOptions" Src="~/UserControls/PanelBarTemplates/ReportOptions.ascx" %>
<%@ Register TagPrefix="st" TagName="FilterProperties" Src="~/Reports/FilterProperties.ascx" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="PrinterIcon" runat="server" ResourceIDGlobal="ButtonBar_Print" />
    <ev:ButtonBarIcon ID="ExportIcon" runat="server" ResourceIDGlobal="ButtonBar_Export" />
    <ev:ButtonBarIcon ID="EmailIcon" runat="server" ResourceIDGlobal="@EmailReport" />
    <ev:ButtonBarIcon ID="AddFavoritesIcon" runat="server" ResourceIDGlobal="@AddToFavorites" />
    <ev:ButtonBarIcon ID="FilterIcon" runat="server" ResourceIDGlobal="ButtonBar_Filter" ClientSideScriptOnClick="$('#ReportFilter').toggle();" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <div id="ReportFilter" style="display: none">
        <asp:UpdatePanel ID="UP2" runat="server">
            <ContentTemplate>
                <ev:GlobalizedLabel ID="lblFilter" runat="server" ResourceIDGlobal="@Filter" />
                <st:FilterProperties ID="FilterProperties1" runat="server" />
                <ev:ButtonBarIcon ID="btnApply" runat="server" ResourceIDGlobal="@Apply" OnClick="btnApply_Click" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </div>
    <telerik:RadSplitter ID="RadSplitter1" runat="server">
        <telerik:RadPane ID="ContentLeftPanel" runat="server">
            <asp:UpdatePanel ID="UP1" runat="server">
                <ContentTemplate>
                    <asp:Literal ID="litReport" runat="server" />
                    <asp:Timer ID="Timer1" runat="server" OnTick="Timer1_Tick" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPane>
        <telerik:RadSplitBar ID="VertSplit1" runat="server" />
        <telerik:RadPane ID="ContentRightPanel" runat="server">
            <st:ReportOptions ID="ReportOptionsControl" runat="server" />
        </telerik:RadPane>
    </telerik:RadSplitter>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="AddFavoriteReportWindow" runat="server" />
            <telerik:RadWindow ID="ExportReportWindow" runat="server" />
            <telerik:RadWindow ID="AddEmailReportWindow" runat="server" />
        </Windows>
    </telerik:RadWindowManager>
</asp:Content>
