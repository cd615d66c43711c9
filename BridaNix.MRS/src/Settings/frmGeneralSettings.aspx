<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmGeneralSettings" CodeBehind="frmGeneralSettings.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server">
        <Tabs>
            <telerik:RadTab Text="@General" />
            <telerik:RadTab Text="@BusinessHours" />
            <telerik:RadTab Text="@Skin" />
            <telerik:RadTab Text="@Maps" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server">
        <telerik:RadPageView ID="pvGeneral" runat="server">
            <hc:SettingsContainer ID="GeneralContainer" runat="server">
                <hc:TextSetting ID="txtBaseUrl" runat="server" LabelResourceID="BaseURL" />
                <hc:DropDownSetting ID="ddlTimeZone" runat="server" LabelResourceID="DefaultTimeZone" />
                <hc:DropDownSetting ID="ddlLocaleForCurrency" runat="server" LabelResourceID="LocaleForCurrency" />
                <hc:MultiLineTextSetting ID="txtSupportedFileExts" runat="server" LabelResourceID="FileExts" />
                <hc:DropDownSetting ID="ddlDictionary" runat="server" LabelResourceID="Dictionary" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="pvBusinessHours" runat="server">
            <hc:SettingsContainer ID="BusinessHoursContainer" runat="server">
                <hc:CheckBoxSetting ID="chkBusinessHoursEnabled" runat="server" CheckBoxResourceID="EnableBusinessHours" />
                <hc:CheckBoxListSetting ID="chklistBusinessDays" runat="server" LabelResourceID="BusinessDays" RepeatDirection="Horizontal" />
                <ev:DateTimeSetting ID="DateTimeBusinessHoursStart" runat="server" LabelResourceID="BusinessHoursStart" Mode="Time" />
                <ev:DateTimeSetting ID="DateTimeBusinessHoursStop" runat="server" LabelResourceID="BusinessHoursEnd" Mode="Time" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="pvSkin" runat="server">
            <hc:SettingsContainer ID="SkinContainer" runat="server">
                <hc:DropDownSetting ID="ddlSkin" runat="server" LabelResourceID="DefaultSkin" />
                <hc:CheckBoxSetting ID="chkAgentSkinOverride" runat="server" CheckBoxResourceID="EnableAgentSkinOverride" />
                <hc:CheckBoxSetting ID="chkEnableAgentChatRooms" runat="server" CheckBoxResourceID="EnableAgentChatRooms" />
                <hc:CheckBoxSetting ID="chkEnableAgentIM" runat="server" CheckBoxResourceID="EnableAgentIm" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="pvMaps" runat="server">
            <hc:SettingsContainer ID="MapsContainer" runat="server">
                <hc:DropDownCheckBoxSetting ID="ddlMapProvider" runat="server" LabelResourceID="MapProvider" CheckBoxResourceID="@Enabled" />
                <hc:TextSetting ID="txtMapUrl" runat="server" LabelResourceID="MapURL" />
                <hc:TextSetting ID="txtMapKey" runat="server" LabelResourceID="ProviderKey" />
            </hc:SettingsContainer>
            <div id="MapKeyButtons"><ev:ButtonBarIcon ID="GetMapKeyIcon" runat="server" ResourceIDGlobal="Settings.frmGeneralSettings_ObtainAProviderKey" NavigateTarget="_blank" /></div>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
