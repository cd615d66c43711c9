<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmLiveChatLink" CodeBehind="frmLiveChatLink.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveTextImageButton_Click" />
    <ev:ButtonBarIcon ID="btnGenerate" runat="server" ResourceIDGlobal="@Generate" />
    <ev:ButtonBarIcon ID="HtmlTextImageButton" runat="server" ResourceIDGlobal="ButtonBar_ViewHtml" OnClick="HtmlTextImageButton_Click" />
    <telerik:RadMenu ID="GenerateMenu" runat="server">
        <Items>
            <telerik:RadMenuItem ID="GenerateMenuItem" Text="@Script">
                <Items>
                    <telerik:RadMenuItem ID="RadMenuItem1" Text="@NormalScript" ClientSideCommand="GenerateLiveChatScript()" />
                    <telerik:RadMenuItem ID="RadMenuItem2" Text="@DeferredScript" ClientSideCommand="GenerateLiveChatScript()" />
                </Items>
            </telerik:RadMenuItem>
        </Items>
    </telerik:RadMenu>
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" NavigateURL="frmLiveChatLinks.aspx" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server">
        <Tabs>
            <telerik:RadTab ID="tabOptions" Text="@Options" />
            <telerik:RadTab ID="tabChatOnline" Text="$ChatOnline" />
            <telerik:RadTab ID="tabChatOffline" Text="$ChatOffline" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server">
        <telerik:RadPageView ID="pvOptions" runat="server">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                        <hc:TextSetting ID="txtItemTitle" runat="server" LabelResourceID="@Title" />
                        <hc:NumberSetting ID="txtRefreshRate" runat="server" LabelResourceID="RefreshSeconds" />
                        <hc:CheckBoxListSetting ID="chklistDepartments" runat="server" LabelResourceID="@Departments" />
                        <hc:SettingsHeader ID="header1" runat="server" LabelResourceID="HtmlNote" />
                        <hc:MultiLineTextSetting ID="txtHead" runat="server" LabelResourceID="PutInHead" Rows="4" />
                        <hc:MultiLineTextSetting ID="txtImage" runat="server" LabelResourceID="PutInPlaceOfImage" Rows="4" />
                        <hc:SettingsHeader ID="SettingsHeader1" runat="server" LabelResourceID="ReplaceIDTag" Mode="RegularText" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="pvOnline" runat="server">
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="SettingsContainer2" runat="server">
                        <hc:DropDownSetting ID="ddlOnlineDisplayAs" runat="server" LabelResourceID="@DisplayAs" AutoPostBack="true" />
                        <hc:TextSetting ID="txtOnlineImageUrl" runat="server" LabelResourceID="ImageHref" />
                        <hc:TextSettingEx ID="txtOnlineDescription" runat="server" LabelResourceID="@Description" />
                        <hc:TextSetting ID="txtOnlineUrl" runat="server" LabelResourceID="Url" />
                        <hc:TextSetting ID="txtOnlineCssClass" runat="server" LabelResourceID="CssClass" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="pvOffline" runat="server">
            <asp:UpdatePanel ID="UpdatePanel3" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="SettingsContainer3" runat="server">
                        <hc:DropDownSetting ID="ddlOfflineDisplayAs" runat="server" LabelResourceID="@DisplayAs" AutoPostBack="true" />
                        <hc:TextSetting ID="txtOfflineImageUrl" runat="server" LabelResourceID="ImageHref" />
                        <hc:TextSettingEx ID="txtOfflineDescription" runat="server" LabelResourceID="@Description" />
                        <hc:TextSetting ID="txtOfflineUrl" runat="server" LabelResourceID="Url" />
                        <hc:TextSetting ID="txtOfflineTarget" runat="server" LabelResourceID="Target" />
                        <hc:TextSetting ID="txtOfflineCssClass" runat="server" LabelResourceID="CssClass" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
