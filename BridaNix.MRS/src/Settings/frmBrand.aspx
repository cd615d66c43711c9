<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmBrand" CodeBehind="frmBrand.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="uc" TagName="SMTPForm" Src="~/UserControls/SMTPForm.ascx" %>
<%@ Register TagPrefix="uc" TagName="CustomFieldEditor" Src="~/UserControls/CustomFieldEditor.ascx" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="TestSmtpIcon" runat="server" ResourceIDGlobal="ButtonBar_TestSettings" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip1" runat="server" MultiPageID="MainMultipage" SelectedIndex="0">
        <Tabs>
            <telerik:RadTab Text="@Brand" PageViewID="BrandPageView" />
            <telerik:RadTab ID="MailSettingsTab" Text="#Settings.frmBrand_MailSettings" PageViewID="MailPageView" />
            <telerik:RadTab ID="HostHeaderTab" Text="#Settings.frmBrand_HostHeaders" PageViewID="HostHeaderView" />
            <telerik:RadTab Text="#Settings.frmBrand_RelatedURLsTab" PageViewID="RelatedURLsView" />
            <telerik:RadTab Text="@CustomFields" PageViewID="CustomFieldView" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MainMultipage" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="BrandPageView" runat="server">
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:TextSettingEx ID="txtBrandName" runat="server" LabelResourceID="@BrandName" RequiresValue="true" />
                <hc:TextSettingEx ID="txtPublicSiteTitle" runat="server" LabelResourceID="PublicSiteTitle" />
                <hc:TextSettingEx ID="txtPortalTabText" runat="server" LabelResourceID="PortalTabText" />
                <hc:TextSetting ID="txtCompanyLogoNavigateUrl" runat="server" LabelResourceID="CompanyLogoNavigateUrl" />
                <st:ImageUploadSettingEx ID="LogoImageUpload" runat="server" LabelResourceID="CompanyLogo" />
                <hc:CheckBoxSetting ID="chkPublicSiteLogoEnabled" runat="server" CheckBoxResourceID="PublicSiteLogoEnabled" />
                <hc:CheckBoxSetting ID="chkDisplayPortalTraffic" runat="server" CheckBoxResourceID="DisplayPortalTrafficEnabled" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="MailPageView" runat="server">
            <uc:SMTPForm ID="SMTPFormAdmin" runat="server" />
        </telerik:RadPageView>
        <telerik:RadPageView ID="HostHeaderView" runat="server">
            <hc:SettingsContainer ID="SettingsContainer2" runat="server">
                <hc:MultiLineTextSetting ID="txtHostHeaderValue" runat="server" LabelResourceID="HostHeader" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="RelatedURLsView" runat="server">
            <hc:SettingsContainer ID="SettingsContainer3" runat="server">
                <hc:MultiLineTextSetting ID="txtRelatedUrlsValue" runat="server" LabelResourceID="RelatedURLs" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="CustomFieldView" runat="server">
            <uc:CustomFieldEditor ID="CustomFieldViewer" runat="server" />
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
