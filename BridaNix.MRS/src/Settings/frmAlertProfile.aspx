<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmAlertProfile" CodeBehind="frmAlertProfile.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveTextImageButton_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" NavigateURL="frmAlertProfiles.aspx" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SettingsContainer ID="ProfileContainer" runat="server">
        <hc:TextSetting ID="txtProfileName" runat="server" LabelResourceID="@Name" />
        <hc:TextCheckBoxSetting ID="txtEmailAddresses" runat="server" LabelResourceID="@EmailAddresses" CheckBoxResourceID="@Email" RequireValueIfChecked="true" />
        <hc:TextCheckBoxSetting ID="txtSmsAddresses" runat="server" LabelResourceID="@Sms" CheckBoxResourceID="@Enabled" RequireValueIfChecked="true" />
        <hc:CheckBoxSetting ID="chkEnableReminder" runat="server" CheckBoxResourceID="EnableReminder" />
    </hc:SettingsContainer>
</asp:Content>
