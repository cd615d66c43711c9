<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmUser" CodeBehind="frmUser.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="uc" TagName="CustomFieldEditor" Src="~/UserControls/CustomFieldEditor.ascx" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveIcon_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server" MultiPageID="MP1" SelectedIndex="0">
        <Tabs>
            <telerik:RadTab Text="@General" />
            <telerik:RadTab Text="@Roles" />
            <telerik:RadTab Text="@CustomFields" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageViewSettings" runat="server">
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:TextSetting ID="txtUsername" runat="server" LabelResourceID="@Username" RequiresValue="true" />
                <hc:TextSetting ID="txtDisplayName" runat="server" LabelResourceID="@DisplayName" />
                <hc:TextSetting ID="txtEmail" runat="server" LabelResourceID="@EmailAddress" />
                <hc:CheckBoxSetting ID="chkEmailVerified" runat="server" CheckBoxResourceID="~Settings.frmUsers_IsEmailVerified" />
                <hc:DropDownSetting ID="ddlAuthenticationType" runat="server" LabelResourceID="@AuthenticationType" />
                <hc:TextSetting ID="txtAuthenticationDomain" runat="server" LabelResourceID="AuthenticationDomain" />
                <hc:PasswordSetting ID="txtPassword1" runat="server" LabelResourceID="@Password" />
                <hc:PasswordSetting ID="txtPassword2" runat="server" LabelResourceID="@ConfirmPassword" />
                <hc:NumberSetting ID="txtHourlyCost" runat="server" LabelResourceID="HourlyCost" NumberMode="Double" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewRoles" runat="server">
            <hc:SettingsContainer ID="SettingsContainer2" runat="server">
                <hc:CheckBoxListSetting ID="chklistRoles" runat="server" LabelResourceID="Roles" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewCustomFields" runat="server">
            <uc:CustomFieldEditor ID="CustomFieldViewer" runat="server" />
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
