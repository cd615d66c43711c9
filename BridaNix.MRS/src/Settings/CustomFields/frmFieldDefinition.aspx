<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.CustomFields.frmFieldDefinition" CodeBehind="frmFieldDefinition.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveTextImageButton_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" NavigateURL="frmFieldDefinitions.aspx" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <ev:WarningMessage ID="StaticFieldTable" runat="server" ResourceIDPage="StaticFieldBlurb" Visible="false" />
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:TextSetting ID="txtFieldID" runat="server" LabelResourceID="@FieldID" RequiresValue="true" />
                <hc:DropDownSetting ID="ddlDataType" runat="server" LabelResourceID="DataType" />
                <hc:CheckBoxSetting ID="chkIsOrganizational" runat="server" CheckBoxResourceID="@Organizational" />
                <hc:TextSettingEx ID="txtDefaultValueText" runat="server" LabelResourceID="DefaultValue" />
                <hc:DropDownSetting ID="ddlDefaultValueBool" runat="server" LabelResourceID="DefaultValue" />
                <hc:CheckBoxSetting ID="chkDefaultUseCurrentDate" runat="server" LabelResourceID="DefaultValue" CheckBoxResourceID="UseCurrentDateAsDefault" />
                <hc:MultiLineTextSettingEx ID="txtDataOptions" runat="server" LabelResourceID="DataOptions" />
            </hc:SettingsContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
