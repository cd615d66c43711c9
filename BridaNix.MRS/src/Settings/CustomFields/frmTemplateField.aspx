<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.CustomFields.frmTemplateField" CodeBehind="frmTemplateField.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnSave" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:DropDownSetting ID="ddlCustomFields" runat="server" LabelResourceID="@CustomField" AutoPostBack="true" Visible="false" />
                <hc:TextSetting ID="lblCustomFieldNA" runat="server" LabelResourceID="@CustomField" ReadOnly="true" Visible="false" />
                <hc:TextSetting ID="lblCustomField" runat="server" LabelResourceID="@CustomField" ReadOnly="true" Visible="false" />
                <hc:TextSettingEx ID="txtDisplayName" runat="server" LabelResourceID="@DisplayName" />
                <hc:DropDownSetting ID="ddlVisibility" runat="server" LabelResourceID="@Visibility" />
                <hc:CheckBoxListSetting ID="chkListOptions" runat="server" LabelResourceID="@Options" />
            </hc:SettingsContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
