<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmVisitorSettings" CodeBehind="frmVisitorSettings.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveButton" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveButton_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SettingsContainer ID="PortalContainer" runat="server">
        <hc:CheckBoxSetting ID="chkEnableLogin" runat="server" CheckBoxResourceID="EnablePortalLogin" />
        <hc:CheckBoxSetting ID="chkEnableRegistration" runat="server" CheckBoxResourceID="EnableRegistration" />
        <hc:CheckBoxSetting ID="chkRequireRegistrationCaptcha" runat="server" CheckBoxResourceID="RequireCaptchaForRegistration" />
        <hc:CheckBoxSetting ID="chkUsersCanChangeEmail" runat="server" CheckBoxResourceID="EnableRegisteredUsersToChangeEmailAddress" />
        <hc:CheckBoxSetting ID="chkUsersCanChangePasswords" runat="server" CheckBoxResourceID="EnableRegisteredUsersToChangePasswords" />
        <hc:CheckBoxSetting ID="chkUsersCanChangeDisplayName" runat="server" CheckBoxResourceID="EnableRegisteredUsersToChangeDisplayName" />
        <hc:NumberSetting ID="txtStaleDays" runat="server" LabelResourceID="ItemsStaleAfter" RightLabelResourceID="@Days" />
        <hc:NumberSetting ID="txtPopularKBDays" runat="server" LabelResourceID="PopularArticles" RightLabelResourceID="DaysToCountVisits" />
    </hc:SettingsContainer>
</asp:Content>
