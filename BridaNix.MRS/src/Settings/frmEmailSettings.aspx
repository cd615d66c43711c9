<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmEmailSettings" CodeBehind="frmEmailSettings.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="uc" TagName="SMTPForm" Src="~/UserControls/SMTPForm.ascx" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveButton_Click" />
    <ev:ButtonBarIcon ID="SmtpTestAdminIcon" runat="server" ResourceIDGlobal="ButtonBar_TestSettings" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server">
        <Tabs>
            <telerik:RadTab ID="tabAdminEmails" Text="$AdminEmails" />
            <telerik:RadTab Text="$Exclusions" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server">
        <telerik:RadPageView ID="pvAdminEmails" runat="server">
            <uc:SMTPForm ID="SMTPFormAdmin" runat="server" />
            <hc:SettingsContainer ID="ReportingContainer" runat="server">
                <hc:DropDownSetting ID="ddlEmailErrorReporting" runat="server" LabelResourceID="ErrorReportingLevel" />
                <hc:NumberSetting ID="txtDeliveryDelay" runat="server" LabelResourceID="@DeliveryDelay" RightLabelResourceID="@Seconds" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="pvExclusions" runat="server">
            <hc:SettingsContainer ID="ExclusionsContainer" runat="server">
                <hc:MultiLineTextSetting ID="txtAutoResponderExclusions" runat="server" LabelResourceID="AutoRespondExclusions" Rows="10" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
