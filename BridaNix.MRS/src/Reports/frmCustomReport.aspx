<%@ Page Language="C#" AutoEventWireup="false" Inherits="BridaNix.MRS.Reports.frmCustomReport" CodeBehind="frmCustomReport.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnSave" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" NavigateURL="frmCustomReports.aspx" />
    <ev:ButtonBarIcon ID="btnAdd" runat="server" ResourceIDGlobal="ButtonBar_AddItem" />
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="grdReportItems" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="grdReportItems" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server" SelectedIndex="0">
        <Tabs>
            <telerik:RadTab ID="tabEditCustomReport" runat="server" Text="Edit Custom Report" />
            <telerik:RadTab ID="tabEditReportItems" runat="server" Text="Report Items" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="pvOptions" runat="server">
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:TextSetting ID="txtReportName" runat="server" LabelResourceID="@Name" RequiresValue="true" />
                <hc:DropDownSetting ID="ddlDateRange" runat="server" LabelResourceID="@DateRange" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="pvItems" runat="server">
            <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <hc:HyperGrid ID="grdReportItems" runat="server" OnRegenerateGrid="grdReportItems_RegenerateGrid" />
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate>
                    <hc:HyperPager ID="HyperPager1" runat="server" HyperGridControl="grdReportItems" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
<asp:Content ContentPlaceHolderID="Scripts" runat="server">
    <script type="text/javascript">function DoubleClickBehavior() { <%= EditButtonPostbackScript %>; }</script>
</asp:Content>
