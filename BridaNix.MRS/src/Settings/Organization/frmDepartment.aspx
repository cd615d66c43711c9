<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.Organization.frmDepartment" CodeBehind="frmDepartment.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="uc" TagName="SMTPForm" Src="~/UserControls/SMTPForm.ascx" %>
<%@ Register TagPrefix="uc" TagName="CustomFieldEditor" Src="~/UserControls/CustomFieldEditor.ascx" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveTextImageButton_Click" />
    <ev:ButtonBarIcon ID="TestSmtpIcon" runat="server" ResourceIDGlobal="ButtonBar_TestSettings" />
    <ev:ButtonBarIcon ID="TestPopIcon" runat="server" ResourceIDGlobal="ButtonBar_TestSettings" OnClick="TestPOPButton_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" NavigateURL="frmDepartments.aspx" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <telerik:RadTabStrip ID="TabStrip" runat="server" MultiPageID="MP1" SelectedIndex="0">
                <Tabs>
                    <telerik:RadTab Text="@Settings" PageViewID="PageViewSettings" />
                    <telerik:RadTab Text="@Tickets" PageViewID="PageViewTickets" />
                    <telerik:RadTab Text="@LiveChat" PageViewID="PageViewChat" />
                    <telerik:RadTab Text="#Settings.Organization.frmDepartment_Smtp" PageViewID="PageViewSmtp" />
                    <telerik:RadTab Text="#Settings.Organization.frmDepartment_Pop" PageViewID="PageViewPop" />
                    <telerik:RadTab Text="#Settings.Organization.frmDepartment_AutoResponder" PageViewID="PageViewAutoResponder" />
                    <telerik:RadTab Text="@CustomFields" PageViewID="PageViewCustomFields" />
                </Tabs>
            </telerik:RadTabStrip>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageViewSettings" runat="server">
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                        <hc:TextSettingEx ID="txtDepartmentName" runat="server" LabelResourceID="@DepartmentName" RequiresValue="true" />
                        <hc:DropDownSetting ID="ddlBrand" runat="server" LabelResourceID="@Brand" />
                        <hc:DropDownSetting ID="ddlFrontLineGroup" runat="server" LabelResourceID="FrontLineGroup" Visible="false" />
                        <hc:DropDownSetting ID="ddlLanguage" runat="server" LabelResourceID="@Language" />
                        <hc:TextSetting ID="txtFrontLineGroup" runat="server" LabelResourceID="FrontLineGroup" RequiresValue="true" />
                        <hc:CheckBoxSetting ID="chkMemberAgentsOnly" runat="server" CheckBoxResourceID="RestrictedToMemberAgents" />
                        <hc:CheckBoxSetting ID="chkEnableLiveChat" runat="server" CheckBoxResourceID="EnableLiveChat" AutoPostBack="true" />
                        <hc:CheckBoxSetting ID="chkPopEnabled" runat="server" CheckBoxResourceID="Pop" AutoPostBack="true" />
                        <hc:CheckBoxSetting ID="chkEnableAutoResponder" runat="server" CheckBoxResourceID="AutoResponder" AutoPostBack="true" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewTickets" runat="server">
            <hc:SettingsContainer ID="SettingsContainer2" runat="server">
                <hc:DropDownSetting ID="ddlTicketRoleRequired" runat="server" LabelResourceID="TicketsRequireRole" />
                <hc:DropDownSetting ID="ddlTicketTemplate" runat="server" LabelResourceID="TicketTemplate" />
                <hc:DropDownSetting ID="ddlTicketSurveyToOffer" runat="server" LabelResourceID="SurveyToOffer" />
                <hc:NumberCheckBoxSetting ID="txtAutoCloseHours" runat="server" LabelResourceID="TimeBeforeAutoClose" RequiresValue="false" RequireValueIfChecked="true" />
                <hc:NumberCheckBoxSetting ID="txtAutoDeleteDays" runat="server" LabelResourceID="TimeBeforeAutoDelete" RequiresValue="false" RequireValueIfChecked="true" />
                <hc:NumberCheckBoxSetting ID="txtAutoPurgeDays" runat="server" LabelResourceID="TimeBeforeAutoPurge" RequiresValue="false" RequireValueIfChecked="true" />
                <hc:NumberCheckBoxSetting ID="txtAutoPurgeSpamDays" runat="server" LabelResourceID="TimeBeforeAutoPurgeSpam" RequiresValue="false" RequireValueIfChecked="true" />
                <hc:CheckBoxSetting ID="chkTicketsEnabled" runat="server" CheckBoxResourceID="TicketsEnabledCheckboxDescription" />
                <hc:CheckBoxSetting ID="chkRequireVerifiedEmail" runat="server" CheckBoxResourceID="TicketsRequireEmailVerificationCheckboxDesc" />
                <hc:CheckBoxSetting ID="chkNotifyOnAutoClose" runat="server" CheckBoxResourceID="SendNotificationOnAutoClose" />
                <hc:CheckBoxSetting ID="chkAutoDeleteResolvedTickets" runat="server" CheckBoxResourceID="IncludeTicketsWithResolutionsInAutoDelete" />
                <hc:CheckBoxSetting ID="chkTicketRequireResolutions" runat="server" CheckBoxResourceID="TicketRequireResolutions" />
                <hc:MultiLineTextSettingEx ID="txtPreTicketMessage" runat="server" LabelResourceID="PreTicketMessage" />
                <hc:MultiLineTextSettingEx ID="txtPostTicketMessage" runat="server" LabelResourceID="PostTicketMessage" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewChat" runat="server">
            <hc:SettingsContainer ID="SettingsContainer3" runat="server">
                <hc:DropDownSetting ID="ddlChatTemplate" runat="server" LabelResourceID="ChatTemplate" />
                <hc:NumberSetting ID="txtQueueSecondsPerChat" runat="server" LabelResourceID="QueueWaitTimePerChat" RightLabelResourceID="SecondsPerChat" Text="60" />
                <hc:DropDownSetting ID="ddlSurveyToOffer" runat="server" LabelResourceID="SurveyToOffer" />
                <hc:CheckBoxSetting ID="ForceSurveyCheckBox" runat="server" CheckBoxResourceID="ForceSurvey" />
            </hc:SettingsContainer>
            <hc:SettingsContainer ID="SettingsContainer6" runat="server">
                <hc:MultiLineTextSettingEx ID="txtPreChatMessage" runat="server" LabelResourceID="PreChatMessage" />
                <hc:MultiLineTextSettingEx ID="txtPostChatTextSetting" runat="server" LabelResourceID="PostChatMessage" />
                <hc:MultiLineTextSettingEx ID="txtEstimatedWaitMessage" runat="server" LabelResourceID="ChatWaitMessage" VariablesResourceID="ChatWaitMessageVariables" />
                <hc:MultiLineTextSettingEx ID="txtNextInQueueMessage" runat="server" LabelResourceID="NextInQueueMessage" VariablesResourceID="NextInQueueVariables" />
                <hc:MultiLineTextSettingEx ID="txtNoChatAgentsAvailableMessage" runat="server" LabelResourceID="ChatNoAgentsAvailable" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewSmtp" runat="server">
            <asp:UpdatePanel ID="UpdatePanel4" runat="server">
                <ContentTemplate>
                    <uc:SMTPForm ID="SMTPForm1" runat="server" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewPop" runat="server">
            <asp:UpdatePanel ID="UpdatePanel5" runat="server">
                <ContentTemplate>
                    <ev:WarningMessage ID="WarningMessagePOPImport" runat="server" ResourceIDPage="POPImportWarningLabel" />
                    <hc:SettingsContainer ID="SettingsContainer4" runat="server">
                        <hc:TextSetting ID="txtPopServerName" runat="server" LabelResourceID="@ServerName" />
                        <hc:NumberSetting ID="txtPopServerPort" runat="server" LabelResourceID="ServerPort" Text="110" />
                        <hc:CheckBoxSetting ID="chkPopUseSSL" runat="server" CheckBoxResourceID="@UseSSL" />
                        <hc:TextSetting ID="txtPopLoginUsername" runat="server" LabelResourceID="PopLoginName" />
                        <hc:PasswordSetting ID="txtPopLoginPassword1" runat="server" LabelResourceID="PopLoginPassword" />
                        <hc:PasswordSetting ID="txtPopLoginPassword2" runat="server" LabelResourceID="@ConfirmPassword" />
                        <hc:NumberSetting ID="txtPopImportFrequency" runat="server" LabelResourceID="ImportFrequency" Text="2" />
                        <hc:CheckBoxSetting ID="chkPopAllowNewTickets" runat="server" CheckBoxResourceID="PopAllowNewTickets" Checked="true" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewAutoResponder" runat="server">
            <hc:SettingsContainer ID="SettingsContainer5" runat="server">
                <hc:NumberSetting ID="txtKbMaxResults" runat="server" LabelResourceID="KBSearchMaxResults" Text="5" />
                <hc:DropDownSetting ID="ddlKbSearchCategory" runat="server" LabelResourceID="KBSearchCategory" />
                <hc:TextCheckBoxSetting ID="txtViewTicketOnline" runat="server" LabelResourceID="ViewTicketOnlineText" />
            </hc:SettingsContainer>
            <asp:UpdatePanel ID="UpdatePanel3" runat="server">
                <ContentTemplate>
                    <ev:RadEditorEx ID="RadText" runat="server" OnSetupVariables="RadText_SetupVariables" />
                    <asp:TextBox ID="txtAutoResponsePlain" runat="server" TextMode="MultiLine" Rows="12" Columns="80" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewCustomFields" runat="server">
            <uc:CustomFieldEditor ID="CustomFieldViewer" runat="server" />
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
