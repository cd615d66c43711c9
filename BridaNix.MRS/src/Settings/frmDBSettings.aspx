<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmDBSettings" CodeBehind="frmDBSettings.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveTextImageButton_Click" />
    <ev:ButtonBarIcon ID="BackIcon" runat="server" ResourceIDGlobal="ButtonBar_Back" OnClick="BackButton_Click" Visible="false" />
    <ev:ButtonBarIcon ID="NextIcon" runat="server" ResourceIDGlobal="ButtonBar_Next" OnClick="NextImageButton_Click" />
    <ev:ButtonBarIcon ID="NextInitIcon" runat="server" ResourceIDGlobal="ButtonBar_InitializeDB" OnClick="NextInitButton_Click" />
    <ev:ButtonBarIcon ID="BackToBeginningIcon" runat="server" ResourceIDGlobal="ButtonBar_Back" OnClick="BackToBeginningImageButton_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpanelDBSetup" runat="server" UpdateMode="Always">
        <ContentTemplate>
            <hc:SettingsContainer ID="CreateOrUpgradeNoteContainer" runat="server">
                <hc:SettingsHeader ID="head1" runat="server" LabelResourceID="DatabaseInitialization" />
                <hc:SettingsHeader ID="body1" runat="server" LabelResourceID="NeedsInitialization" Mode="RegularText" />
            </hc:SettingsContainer>
            <hc:SettingsContainer ID="LicensingNeededNoteContainer" runat="server" Visible="false">
                <hc:SettingsHeader ID="head2" runat="server" LabelResourceID="Initialized" />
                <hc:SettingsHeader ID="body2" runat="server" LabelResourceID="DatabaseSetupNeedsActivation" Mode="RegularText" />
            </hc:SettingsContainer>
            <stc:DatabaseSettingsControl ID="DatabaseSettingsControl1" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
