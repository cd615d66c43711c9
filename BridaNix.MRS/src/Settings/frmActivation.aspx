<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmActivation" CodeBehind="frmActivation.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <asp:MultiView ID="MultiViewBPH" runat="server">
        <asp:View ID="CurrentLicenseViewBPH" runat="server">
            <ev:ButtonBarIcon ID="ActivateIcon" runat="server" ResourceIDGlobal="ButtonBar_ActivateKey" OnClick="ActivateImageButton_Click" />
            <ev:ButtonBarIcon ID="ActivateNewKeyIcon" runat="server" ResourceIDGlobal="ButtonBar_EnterNewKey" OnClick="ActivateImageButton_Click" Visible="false" />
            <ev:ButtonBarIcon ID="ReactivateLeaseIcon" runat="server" ResourceIDGlobal="ButtonBar_ReactivateKey" OnClick="btnReactivateLease_Click" Visible="false" />
        </asp:View>
        <asp:View ID="ActivateKeyStep1ViewBPH" runat="server">
            <ev:ButtonBarIcon ID="ActivateStep1NextIcon" runat="server" ResourceIDGlobal="ButtonBar_Next" OnClick="btnActivationStep1_Click" />
        </asp:View>
        <asp:View ID="ActivateKeyStep2ViewBPH" runat="server">
            <ev:ButtonBarIcon ID="ActivationStep2BackIcon" runat="server" ResourceIDGlobal="ButtonBar_Back" OnClick="btnActivationStep2Back_Click" />
            <ev:ButtonBarIcon ID="ActivationStep2NextIcon" runat="server" ResourceIDGlobal="ButtonBar_ActivateNow" OnClick="btnActivationStep2_Click" />
        </asp:View>
    </asp:MultiView>
</asp:Content>
<asp:Content ContentPlaceHolderID="BrPH" runat="server">
    <asp:MultiView ID="MultiViewBrPH" runat="server">
        <asp:View ID="CurrentLicenseViewBrPH" runat="server" />
        <asp:View ID="ActivateKeyStep1ViewBrPH" runat="server">
            <ev:ButtonBarIcon ID="CancelIcon1" runat="server" ResourceIDGlobal="ButtonBar_Cancel" NavigateURL="frmActivation.aspx" />
        </asp:View>
        <asp:View ID="ActivateKeyStep2ViewBrPH" runat="server">
            <ev:ButtonBarIcon ID="CancelIcon2" runat="server" ResourceIDGlobal="ButtonBar_Cancel" NavigateURL="frmActivation.aspx" />
        </asp:View>
    </asp:MultiView>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:MultiView ID="MultiViewMPH" runat="server">
        <asp:View ID="CurrentLicenseViewMPH" runat="server">
            <hc:SettingsContainer ID="LicenseContainer" runat="server">
                <hc:TextSetting ID="txtBeta" runat="server" LabelResourceID="BetaStatus" ReadOnly="true" Visible="false" />
                <hc:TextSetting ID="txtLicenseKey" runat="server" LabelResourceID="LicenseKey" ReadOnly="true" />
                <hc:TextSetting ID="txtProduct" runat="server" LabelResourceID="Product" ReadOnly="true" />
                <hc:TextSetting ID="txtProductEdition" runat="server" LabelResourceID="ProductEdition" ReadOnly="true" />
                <hc:TextSetting ID="txtVersion" runat="server" LabelResourceID="Version" ReadOnly="true" />
                <hc:TextSetting ID="txtAgentLimit" runat="server" LabelResourceID="Limits" ReadOnly="true" />
                <hc:TextSetting ID="txtLicenseType" runat="server" LabelResourceID="Type" ReadOnly="true" />
                <hc:TextSetting ID="txtStatus" runat="server" LabelResourceID="@Status" ReadOnly="true" />
                <hc:TextSetting ID="txtExpires" runat="server" LabelResourceID="Expires" ReadOnly="true" />
            </hc:SettingsContainer>
        </asp:View>
        <asp:View ID="ActivateKeyStep1ViewMPH" runat="server">
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:TextSetting ID="txtLicenseKeyInput" runat="server" LabelResourceID="LicenseKey" />
            </hc:SettingsContainer>
        </asp:View>
        <asp:View ID="ActivateKeyStep2ViewMPH" runat="server">
            <hc:SettingsContainer ID="SettingsContainer2" runat="server">
                <hc:TextSetting ID="txtEmailAddress" runat="server" LabelResourceID="@EmailAddress" />
                <hc:PasswordSetting ID="txtPassword" runat="server" LabelResourceID="@Password" />
            </hc:SettingsContainer>
        </asp:View>
    </asp:MultiView>
</asp:Content>
