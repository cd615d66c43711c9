<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmSetupWizard" CodeBehind="frmSetupWizard.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Wizard.master" %>
<%@ Register TagPrefix="uc" TagName="SMTPForm" Src="~/UserControls/SMTPForm.ascx" %>
<asp:Content ContentPlaceHolderID="LPH" runat="server">
    <asp:Literal ID="LeftTextLiteral" runat="server" />
    <p><asp:Literal ID="OnlineHelpLinkLiteral" runat="server" /></p>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server">
        <telerik:RadPageView ID="PageViewLicensing" runat="server">
            <hc:SettingsContainer ID="LicensingContainer" runat="server">
                <hc:SettingsHeader ID="licenseNote" runat="server" LabelResourceID="LicenseLeaveBlankForFree" Mode="RegularText" />
                <hc:SettingsHeader ID="licenseMoreInfoNote" runat="server" LabelResourceID="LicenseEnterAdditionalInfo" Mode="RegularText" Visible="false" />
                <hc:TextSetting ID="txtLicenseKey" runat="server" LabelResourceID="License" />
                <hc:TextSetting ID="txtLicenseEmailAddress" runat="server" LabelResourceID="@Email" Visible="false" />
                <hc:PasswordSetting ID="txtLicensePassword" runat="server" LabelResourceID="@Password" Visible="false" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewSystemAdmin" runat="server">
            <hc:SettingsContainer ID="SystemAdminContainer" runat="server">
                <hc:TextSetting ID="txtAdminUsername" runat="server" LabelResourceID="SystemAdminUsername" />
                <hc:PasswordSetting ID="txtAdminPassword1" runat="server" LabelResourceID="@Password" />
                <hc:PasswordSetting ID="txtAdminPassword2" runat="server" LabelResourceID="@ConfirmPassword" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewCompanyInfo" runat="server">
            <hc:SettingsContainer ID="CompanyInfoContainer" runat="server">
                <hc:TextSetting ID="txtCompanyName" runat="server" LabelResourceID="CompanyName" />
                <hc:TextSetting ID="txtCompanyUrl" runat="server" LabelResourceID="CompanyWebSite" />
                <hc:TextSetting ID="txtPortalUrl" runat="server" LabelResourceID="PublicPortalUrl" />
                <hc:DropDownSetting ID="ddlTimeZone" runat="server" LabelResourceID="AdminTimeZone" />
                <hc:CheckBoxSetting ID="chkPublicSiteLogoEnabled" runat="server" CheckBoxResourceID="PublicSiteLogoEnabled" />
            </hc:SettingsContainer>
            <div class="LogoUpload"><%= PageString("CompanyLogo") %> <asp:FileUpload ID="LogoImageUpload" runat="server" /></div>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewDepartments" runat="server">
            <hc:SettingsContainer ID="DepartmentsContainer" runat="server">
                <hc:CheckBoxSetting ID="chkEnableSupportDept" runat="server" CheckBoxResourceID="SupportDepartment" />
                <hc:CheckBoxSetting ID="chkEnableLiveChatSupport" runat="server" CheckBoxResourceID="EnableLiveChatForSupport" />
                <hc:CheckBoxSetting ID="chkEnableSalesDept" runat="server" CheckBoxResourceID="SalesDepartment" />
                <hc:CheckBoxSetting ID="chkEnableLiveChatSales" runat="server" CheckBoxResourceID="EnableLiveChatForSales" />
                <hc:CheckBoxSetting ID="chkEnableBillingDept" runat="server" CheckBoxResourceID="BillingDepartment" />
                <hc:CheckBoxSetting ID="chkEnableLiveChatBilling" runat="server" CheckBoxResourceID="EnableLiveChatForBilling" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewAgents" runat="server">
            <hc:SettingsContainer ID="AgentsContainer" runat="server">
                <hc:MultiLineTextSetting ID="txtAgentUsernames" runat="server" LabelResourceID="AgentUsernames" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewAgentsInGroups" runat="server">
            <hc:SettingsContainer ID="AgentsInGroupsContainer" runat="server">
                <hc:TextSetting ID="txtAgentUsername" runat="server" LabelResourceID="@Username" ReadOnly="true" />
                <hc:TextSetting ID="txtAgentDisplayName" runat="server" LabelResourceID="@DisplayName" />
                <hc:PasswordSetting ID="txtAgentPassword1" runat="server" LabelResourceID="@Password" />
                <hc:PasswordSetting ID="txtAgentPassword2" runat="server" LabelResourceID="@ConfirmPassword" />
                <hc:DropDownSetting ID="ddlAgentRole" runat="server" LabelResourceID="@Role" />
                <hc:CheckBoxSetting ID="chkAgentInSupport" runat="server" CheckBoxResourceID="SupportDepartment" />
                <hc:CheckBoxSetting ID="chkAgentInSales" runat="server" CheckBoxResourceID="SalesDepartment" />
                <hc:CheckBoxSetting ID="chkAgentInBilling" runat="server" CheckBoxResourceID="BillingDepartment" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewCustomFields" runat="server" />
        <telerik:RadPageView ID="PageViewEmail" runat="server">
            <uc:SMTPForm ID="SMTPForm1" runat="server" />
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewThankYou" runat="server">
            <p><%= PageString("ThankYouText") %></p>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="PrevIcon" runat="server" ResourceIDGlobal="ButtonBar_Previous" OnClick="PrevIcon_Click" />
    <ev:ButtonBarIcon ID="NextIcon" runat="server" ResourceIDGlobal="ButtonBar_Next" OnClick="NextIcon_Click" />
    <ev:ButtonBarIcon ID="HelpIcon" runat="server" Visible="false" />
</asp:Content>
