<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmSocialNetworkingSettings" CodeBehind="frmSocialNetworkingSettings.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveButton_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
        <hc:CheckBoxListSetting ID="chklistSocialNetworks" runat="server" RepeatColumns="3" />
    </hc:SettingsContainer>
</asp:Content>
