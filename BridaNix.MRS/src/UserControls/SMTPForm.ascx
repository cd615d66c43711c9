<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.SMTPForm" CodeBehind="SMTPForm.ascx.cs" %>
<hc:SettingsContainer ID="SettingsContainer1" runat="server">
    <hc:TextSetting ID="txtFromAddress" runat="server" LabelResourceID="@EmailAddress" />
    <hc:TextSetting ID="txtFromFriendlyName" runat="server" LabelResourceID="@DisplayName" />
    <hc:TextSetting ID="txtServerName" runat="server" LabelResourceID="@SmtpServer" />
    <hc:NumberSetting ID="txtServerPort" runat="server" LabelResourceID="@Port" Text="25" />
    <hc:CheckBoxSetting ID="chkUseSsl" runat="server" CheckBoxResourceID="@UseSSL" />
    <hc:CheckBoxSetting ID="chkUseSmtpAuth" runat="server" CheckBoxResourceID="@EnableSMTPAuthentication" />
    <hc:TextSetting ID="txtLoginName" runat="server" LabelResourceID="@Username" />
    <hc:PasswordSetting ID="txtLoginPassword1" runat="server" LabelResourceID="@SMTPPassword" />
    <hc:PasswordSetting ID="txtLoginPassword2" runat="server" LabelResourceID="@ConfirmPassword" />
</hc:SettingsContainer>
