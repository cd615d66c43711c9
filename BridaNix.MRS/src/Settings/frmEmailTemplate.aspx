<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmEmailTemplate" CodeBehind="frmEmailTemplate.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveButton_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" NavigateURL="frmEmailTemplates.aspx" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SettingsContainer ID="TemplateContainer" runat="server">
        <hc:TextSetting ID="txtTemplateName" runat="server" LabelResourceID="Template" ReadOnly="true" />
        <hc:TextSetting ID="txtSubject" runat="server" LabelResourceID="SubjectLine" />
    </hc:SettingsContainer>
    <ev:RadEditorEx ID="RadText" runat="server" OnSetupVariables="RadText_SetupVariables" />
    <asp:TextBox ID="txtBodyPlain" runat="server" TextMode="MultiLine" Rows="20" Columns="80" />
</asp:Content>
