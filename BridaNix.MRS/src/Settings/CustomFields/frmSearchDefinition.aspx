<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.CustomFields.frmSearchDefinition" CodeBehind="frmSearchDefinition.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveTextImageButton_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" NavigateURL="frmSearchDefinitions.aspx" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server" MultiPageID="MP1" SelectedIndex="0">
        <Tabs>
            <telerik:RadTab ID="tabSettings" Text="@Settings" />
            <telerik:RadTab ID="tabInputs" Text="#Settings.CustomFields.frmSearchDefinition_Inputs" />
            <telerik:RadTab ID="tabOutputs" Text="#Settings.CustomFields.frmSearchDefinition_Outputs" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageViewQuerySettings" runat="server">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                        <hc:TextSetting ID="txtDisplayName" runat="server" LabelResourceID="@DisplayName" RequiresValue="true" />
                        <hc:DropDownSetting ID="ddlQueryType" runat="server" LabelResourceID="QueryType" />
                        <hc:MultiLineTextSetting ID="txtSqlConnectionString" runat="server" LabelResourceID="SqlConnectionString" />
                        <hc:MultiLineTextSetting ID="txtSqlQuery" runat="server" LabelResourceID="SqlQuery" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewInputs" runat="server">
            <hc:SettingsContainer ID="SettingsContainer2" runat="server">
                <hc:TextSetting ID="txtTitle1" runat="server" ReadOnly="true" ShowLabelColumn="false" />
                <hc:TextSettingEx ID="txtDisplayName1" runat="server" LabelResourceID="@DisplayName" />
                <hc:TextCheckBoxSetting ID="txtQueryParameter1" runat="server" LabelResourceID="QueryParameterName" CheckBoxResourceID="IsPasswordField" />
            </hc:SettingsContainer>
            <hc:SettingsContainer ID="SettingsContainer3" runat="server">
                <hc:TextSetting ID="txtTitle2" runat="server" ReadOnly="true" ShowLabelColumn="false" />
                <hc:TextSettingEx ID="txtDisplayName2" runat="server" LabelResourceID="@DisplayName" />
                <hc:TextCheckBoxSetting ID="txtQueryParameter2" runat="server" LabelResourceID="QueryParameterName" CheckBoxResourceID="IsPasswordField" />
            </hc:SettingsContainer>
            <hc:SettingsContainer ID="SettingsContainer4" runat="server">
                <hc:TextSetting ID="txtTitle3" runat="server" ReadOnly="true" ShowLabelColumn="false" />
                <hc:TextSettingEx ID="txtDisplayName3" runat="server" LabelResourceID="@DisplayName" />
                <hc:TextCheckBoxSetting ID="txtQueryParameter3" runat="server" LabelResourceID="QueryParameterName" CheckBoxResourceID="IsPasswordField" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewOutputs" runat="server">
            <asp:Table ID="OutputFields" runat="server" CssClass="SettingsContainer" />
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
