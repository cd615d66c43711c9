<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.Modals.frmGenerateLiveChatScript" CodeBehind="frmGenerateLiveChatScript.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnGenerate" runat="server" ResourceIDGlobal="@Generate" />
    <ev:ButtonBarIcon ID="CloseIcon" runat="server" ResourceIDGlobal="ButtonBar_Close" ClientSideScriptOnClick="ClosePopup()" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:DropDownSetting ID="ddlBrands" runat="server" LabelResourceID="@Brand" />
                <hc:DropDownSetting ID="ddlScriptType" runat="server" LabelResourceID="@Type" />
                <hc:CheckBoxSetting ID="chkUseSSL" runat="server" CheckBoxResourceID="@UseSSL" />
            </hc:SettingsContainer>
            <hc:SettingsContainer ID="SettingsContainer2" runat="server">
                <hc:SettingsHeader ID="header1" runat="server" LabelResourceID="~Settings.frmLiveChatLink_HtmlNote" />
                <hc:MultiLineTextSetting ID="txtHead" runat="server" LabelResourceID="~Settings.frmLiveChatLink_PutInHead" Rows="4" />
                <hc:MultiLineTextSetting ID="txtImage" runat="server" LabelResourceID="~Settings.frmLiveChatLink_PutInPlaceOfImage" Rows="4" />
                <hc:SettingsHeader ID="SettingsHeader1" runat="server" LabelResourceID="~Settings.frmLiveChatLink_ReplaceIDTag" Mode="RegularText" />
            </hc:SettingsContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
