<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.PanelBarTemplates.ReportOptions" CodeBehind="ReportOptions.ascx.cs" %>
<asp:UpdatePanel ID="UP1" runat="server">
    <ContentTemplate>
        <div id="RadCal" runat="server">
            <table id="tblDate" runat="server">
                <tr id="RowCal" runat="server">
                    <td>
                        <telerik:RadCalendar ID="RadCalendar1" runat="server" OnDayRender="RadCalendar1_DayRender" OnSelectionChanged="RadCalendar1_SelectionChanged" />
                        <asp:LinkButton ID="ShowDateRange" runat="server" OnClick="ShowDateRange_Click"><ev:GlobalizedLabel runat="server" ResourceIDGlobal="@DateRange" /></asp:LinkButton>
                    </td>
                </tr>
            </table>
        </div>
        <div id="RadDatePicker" runat="server" visible="false">
            <table id="Table1" runat="server">
                <tr>
                    <td><ev:GlobalizedLabel ID="GlobalizedLabel4" runat="server" ResourceIDGlobal="@StartDate" /></td>
                    <td><telerik:RadDatePicker ID="RadStartDate" runat="server" /></td>
                </tr>
                <tr>
                    <td><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@EndDate" /></td>
                    <td><telerik:RadDatePicker ID="RadEndDate" runat="server" /></td>
                </tr>
                <tr>
                    <td colspan="2">
                        <asp:LinkButton ID="ShowCalendar" runat="server" OnClick="ShowCalendar_Click"><ev:GlobalizedLabel runat="server" ResourceIDGlobal="@Date" /></asp:LinkButton>
                        <telerik:RadDatePicker ID="RadDatePicker1" runat="server" Visible="false" />
                    </td>
                </tr>
            </table>
        </div>
        <table id="LegendTable" runat="server">
            <tr id="MaxRows" runat="server" visible="false">
                <td><ev:GlobalizedLabel ID="lblMaxRows" runat="server" ResourceIDGlobal="@Rows" /></td>
                <td><asp:DropDownList ID="MaxRowsList" runat="server" /></td>
            </tr>
            <tr id="SortChoice" runat="server" visible="false">
                <td><ev:GlobalizedLabel ID="lblSortChoice" runat="server" ResourceIDGlobal="@SortBy" /></td>
                <td><asp:DropDownList ID="SortList" runat="server" /></td>
            </tr>
            <tr id="SortOrder" runat="server" visible="false">
                <td></td>
                <td><asp:DropDownList ID="SortOrderList" runat="server" /></td>
            </tr>
            <tr id="ChartChoice" runat="server" visible="false">
                <td><ev:GlobalizedLabel ID="lblChartChoice" runat="server" ResourceIDGlobal="UserControls.PanelBarTemplates.ReportOptions_ChartChoice" /></td>
                <td><asp:DropDownList ID="ChartList" runat="server" /></td>
            </tr>
            <tr id="Value1" runat="server" visible="false">
                <td><ev:GlobalizedLabel ID="lblValue1" runat="server" ResourceIDGlobal="UserControls.PanelBarTemplates.ReportOptions_Value1" /></td>
                <td><asp:DropDownList ID="Value1List" runat="server" /></td>
            </tr>
            <tr id="Value2" runat="server" visible="false">
                <td><ev:GlobalizedLabel ID="lblValue2" runat="server" ResourceIDGlobal="UserControls.PanelBarTemplates.ReportOptions_Value2" /></td>
                <td><asp:DropDownList ID="Value2List" runat="server" /></td>
            </tr>
            <tr id="GroupBy" runat="server" visible="false">
                <td><ev:GlobalizedLabel ID="lblGroupBy" runat="server" ResourceIDGlobal="UserControls.PanelBarTemplates.ReportOptions_GroupBy" /></td>
                <td><asp:DropDownList ID="GroupByList" runat="server" /><asp:Label ID="lblStartingGroupBy" runat="server" Visible="false" /></td>
            </tr>
            <tr id="FilterBy" runat="server" visible="false">
                <td><ev:GlobalizedLabel ID="GlobalizedLabel3" runat="server" ResourceIDGlobal="UserControls.PanelBarTemplates.ReportOptions_FilterBy" /></td>
                <td><asp:DropDownList ID="FilterByList" runat="server" /></td>
            </tr>
            <tr id="FilterBySurvey" runat="server" visible="false">
                <td><ev:GlobalizedLabel ID="FilterBySurveyLabel" runat="server" ResourceIDGlobal="UserControls.PanelBarTemplates.ReportOptions_FilterBySurvey" /></td>
                <td><asp:DropDownList ID="FilterBySurveyList" runat="server" /></td>
            </tr>
            <tr id="AjaxInterval" runat="server">
                <td><ev:GlobalizedLabel ID="GlobalizedLabel2" runat="server" ResourceIDGlobal="@Refresh" /></td>
                <td><asp:DropDownList ID="AjaxIntervalList" runat="server" AutoPostBack="true" /></td>
            </tr>
        </table>
        <asp:Button ID="GenReportButton" runat="server" Text="OK" OnClick="GenReportButton_Click" />
    </ContentTemplate>
</asp:UpdatePanel>
