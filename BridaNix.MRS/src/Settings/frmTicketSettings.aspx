<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmTicketSettings" CodeBehind="frmTicketSettings.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server">
        <Tabs>
            <telerik:RadTab ID="tabSettings" Text="@Options" />
            <telerik:RadTab ID="tabAttachments" Text="@Attachments" />
            <telerik:RadTab ID="tabRawContent" Text="@RawContent" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <telerik:RadMultiPage ID="MP1" runat="server">
                <telerik:RadPageView ID="pvOptions" runat="server">
                    <hc:SettingsContainer ID="OptionsContainer" runat="server">
                        <st:RolePermissionSetting ID="ddlViewTicketOption" runat="server" LabelResourceID="ViewTicketPermissions" />
                        <st:RolePermissionSetting ID="ddlNewTicketOption" runat="server" LabelResourceID="NewTicketPermissions" />
                        <hc:DropDownSetting ID="ddlComposeMethod" runat="server" LabelResourceID="ComposeAs" />
                        <hc:DropDownSetting ID="ddlTextEncoding" runat="server" LabelResourceID="TextEncoding" />
                        <hc:NumberSetting ID="txtMaxReplyMessages" runat="server" LabelResourceID="MaxMessagesToIncludeInReplies" />
                        <hc:NumberSetting ID="txtDeleteFailedAfterDays" runat="server" LabelResourceID="DeleteFailedEmails" RightLabelResourceID="@Days" />
                        <hc:NumberSetting ID="txtWaitingTicketsToProcess" runat="server" LabelResourceID="WaitingTicketsToProcess" RightLabelResourceID="@Days" />
                        <hc:TextSetting ID="txtReplyPrefix" runat="server" LabelResourceID="ReplyPrefix" />
                        <hc:DropDownSetting ID="ddlTicketDistributionMethod" runat="server" LabelResourceID="@TicketDistributionMethod" />
                        <hc:CheckBoxSetting ID="chkEnableCaptchaToSubmit" runat="server" CheckBoxResourceID="EnableCaptchaOnSubmitTickets" />
                        <hc:CheckBoxSetting ID="chkAllowAttachmentsOnSubmit" runat="server" CheckBoxResourceID="AllowAttachmentsOnTickets" />
                        <hc:CheckBoxSetting ID="chkAllowCustomeEmailFooters" runat="server" CheckBoxResourceID="AllowCustomEmailFooters" />
                        <hc:CheckBoxSetting ID="chkHideEmailTicketsFromPortal" runat="server" CheckBoxResourceID="ViewTicketsOnlyWithUserID" />
                        <hc:CheckBoxSetting ID="chkHideSendEmailListInPortal" runat="server" CheckBoxResourceID="HideEmailListOption" />
                        <hc:MultiLineTextSettingEx ID="txtDepartmentSelectionText" runat="server" LabelResourceID="DepartmentSelectionText" />
                    </hc:SettingsContainer>
                </telerik:RadPageView>
                <telerik:RadPageView ID="pvAttachments" runat="server">
                    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                        <hc:NumberSetting ID="txtMaxAttachmentsInPortal" runat="server" LabelResourceID="MaxAttachmentsInPortal" />
                        <hc:TextCheckBoxSetting ID="txtAllowedAttachmentTypesInPortal" runat="server" LabelResourceID="AllowedAttachmentTypesInPortal" CheckBoxResourceID="AllowAll" />
                        <hc:TextCheckBoxSetting ID="txtDeniedAttachmentTypesInPortal" runat="server" LabelResourceID="DeniedAttachmentTypesInPortal" CheckBoxResourceID="DenyAll" />
                    </hc:SettingsContainer>
                </telerik:RadPageView>
                <telerik:RadPageView ID="pvRawContent" runat="server">
                    <hc:SettingsContainer ID="RawContentContainer" runat="server">
                        <hc:DropDownSetting ID="ddlRawContentLimit" runat="server" LabelResourceID="RawContentSizeLimit" />
                        <hc:NumberSetting ID="txtRawContentPurgeMaxDays" runat="server" LabelResourceID="PurgeRawContentAfter" RightLabelResourceID="@Days" />
                        <hc:NumberSetting ID="txtRawContentPurgeMaxFiles" runat="server" RightLabelResourceID="@Files" />
                        <hc:NumberSetting ID="txtRawContentPurgeMaxSpace" runat="server" RightLabelResourceID="@MB" />
                    </hc:SettingsContainer>
                </telerik:RadPageView>
            </telerik:RadMultiPage>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
