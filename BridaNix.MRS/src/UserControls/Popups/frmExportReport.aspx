<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmExportReport" CodeBehind="frmExportReport.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="ExportReportButton" runat="server" ResourceIDGlobal="ButtonBar_Export" OnClick="ExportButton_Click" JavascriptBeforePostback="ExportCleanup();" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup();" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Label ID="InjectScript" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:DropDownSetting ID="ddlExportType" runat="server" LabelResourceID="@ExportType" />
            </hc:SettingsContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="Scripts" runat="server">
    <script type="text/javascript">
        // The file comes back as a download; then the pop-up asks the page whether it is done and closes.
        function ExportCleanup() { setTimeout(function () { <%= PostBackCleanup %>; }, 3000); }
    </script>
</asp:Content>
