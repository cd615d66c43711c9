<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmProviders" CodeBehind="frmProviders.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server" MultiPageID="MP1" SelectedIndex="0">
        <Tabs>
            <telerik:RadTab Text="#Settings.frmProviders_LoginProvider" />
            <telerik:RadTab Text="#Settings.frmProviders_CustomFieldProvider" />
            <telerik:RadTab Text="#Settings.frmProviders_TicketTrackingProvider" />
            <telerik:RadTab Text="#Settings.frmProviders_ChatTrackingProvider" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageViewLoginProvider" runat="server">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <table class="SettingsContainer">
                        <hc:DropDownSetting ID="ddlLoginProvider" runat="server" LabelResourceID="LoginProvider" AutoPostBack="true" />
                    </table>
                    <hc:SettingsContainer ID="SettingsContainerLoginProviderDetails" runat="server">
                        <hc:TextSetting ID="txtLoginServiceUrl" runat="server" LabelResourceID="WebServiceURL" />
                        <hc:TextSetting ID="txtLoginServiceAuth" runat="server" LabelResourceID="WebServiceAuthPW" />
                        <hc:TextSetting ID="txtLoginForgotPWUrl" runat="server" LabelResourceID="ForgotPasswordUrl" />
                        <hc:DropDownSetting ID="ddlLoginDefaultRole" runat="server" LabelResourceID="LoginProviderDefaultRole" />
                        <hc:CheckBoxSetting ID="chkLoginEmailStartsVerified" runat="server" CheckBoxResourceID="LoginProviderEmailStartsVerified" />
                        <hc:CheckBoxSetting ID="chkLoginSingleSignOn" runat="server" CheckBoxResourceID="EnableSingleSignOn" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewCustomFieldProvider" runat="server">
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                        <hc:DropDownSetting ID="ddlCustomFieldProvider" runat="server" LabelResourceID="CustomFieldProvider" AutoPostBack="true" />
                    </hc:SettingsContainer>
                    <hc:SettingsContainer ID="SettingsContainerCustomFieldProviderDetails" runat="server">
                        <hc:TextSetting ID="txtCustomFieldServiceUrl" runat="server" LabelResourceID="WebServiceURL" />
                        <hc:TextSetting ID="txtCustomFieldServiceAuthPW" runat="server" LabelResourceID="WebServiceAuthPW" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewTicketTrackingProvider" runat="server">
            <asp:UpdatePanel ID="UpdatePanel3" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="SettingsContainer2" runat="server">
                        <hc:DropDownSetting ID="ddlTicketProvider" runat="server" LabelResourceID="TicketTrackingProvider" AutoPostBack="true" />
                    </hc:SettingsContainer>
                    <hc:SettingsContainer ID="SettingsContainerTicketProviderDetails" runat="server">
                        <hc:TextSetting ID="txtTicketServiceUrl" runat="server" LabelResourceID="WebServiceURL" />
                        <hc:TextSetting ID="txtTicketServiceAuthPW" runat="server" LabelResourceID="WebServiceAuthPW" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewChatTrackingProvider" runat="server">
            <asp:UpdatePanel ID="UpdatePanel4" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="SettingsContainer3" runat="server">
                        <hc:DropDownSetting ID="ddlChatProvider" runat="server" LabelResourceID="ChatTrackingProvider" AutoPostBack="true" />
                    </hc:SettingsContainer>
                    <hc:SettingsContainer ID="SettingsContainerChatProviderDetails" runat="server">
                        <hc:TextSetting ID="txtChatServiceUrl" runat="server" LabelResourceID="WebServiceURL" />
                        <hc:TextSetting ID="txtChatServiceAuthPW" runat="server" LabelResourceID="WebServiceAuthPW" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
