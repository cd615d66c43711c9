<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.EmailReport" CodeBehind="EmailReport.ascx.cs" %>
<hc:SettingsContainer ID="SettingsContainer1" runat="server">
    <hc:TextSetting ID="txtEmailReportName" runat="server" LabelResourceID="@ReportItem" ReadOnly="true" />
    <hc:DropDownSetting ID="ddlReportItem" runat="server" LabelResourceID="@ReportItem" />
    <hc:DropDownSetting ID="ddlFrequency" runat="server" LabelResourceID="@Frequency" />
    <hc:TextSetting ID="txtToAddresses" runat="server" LabelResourceID="@To" />
    <hc:TextSetting ID="txtCcAddresses" runat="server" LabelResourceID="@CC" />
    <hc:TextSetting ID="txtSubject" runat="server" LabelResourceID="@Subject" />
    <hc:DropDownSetting ID="ddlEmailFormat" runat="server" LabelResourceID="@EmailFormat" AutoPostBack="true" />
    <hc:CheckBoxSetting ID="chkCharts" runat="server" LabelResourceID="@EnableCharts" />
    <hc:MultiLineTextSetting ID="txtMessage" runat="server" LabelResourceID="@Message" Rows="6" />
</hc:SettingsContainer>
