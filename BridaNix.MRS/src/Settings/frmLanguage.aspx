<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmLanguage" CodeBehind="frmLanguage.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveIcon_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" NavigateURL="frmLanguages.aspx" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="up1" runat="server">
        <ContentTemplate>
            <hc:SettingsContainer ID="LanguageContainer" runat="server">
                <hc:DropDownSetting ID="ddlLanguage" runat="server" LabelResourceID="@Language" AutoPostBack="true" />
                <hc:DropDownSetting ID="ddlSubLanguage" runat="server" LabelResourceID="@Locale" />
                <hc:CheckBoxSetting ID="chkDefaultLanguage" runat="server" CheckBoxResourceID="IsDefaultLanguage" />
                <hc:CheckBoxSetting ID="chkVisible" runat="server" CheckBoxResourceID="IsVisible" />
            </hc:SettingsContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
