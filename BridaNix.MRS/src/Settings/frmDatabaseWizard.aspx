<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmDatabaseWizard" CodeBehind="frmDatabaseWizard.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Wizard.master" %>
<asp:Content ContentPlaceHolderID="LPH" runat="server">
    <asp:Literal ID="LeftTextLiteral" runat="server" />
    <p><asp:Literal ID="OnlineHelpLinkLiteral" runat="server" /></p>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpanelDBSetup" runat="server" UpdateMode="Always">
        <ContentTemplate>
            <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
                <telerik:RadPageView ID="PageViewDBSetup" runat="server">
                    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                        <hc:SettingsHeader ID="SettingsHeader1" runat="server" LabelResourceID="DatabaseSetup" />
                    </hc:SettingsContainer>
                    <stc:DatabaseSettingsControl ID="DatabaseSettingsControl1" runat="server" />
                </telerik:RadPageView>
                <telerik:RadPageView ID="PageViewDBProgress" runat="server">
                    <hc:SettingsContainer ID="SettingsContainer9" runat="server">
                        <hc:SettingsHeader ID="SettingsHeader9" runat="server" LabelResourceID="DatabaseInitializationProgress" />
                    </hc:SettingsContainer>
                    <ev:ProgressBar ID="ProgressBar1" runat="server" Visible="false" />
                    <div class="PercentageDone"><asp:Literal ID="PercentageDone" runat="server" /></div>
                    <div class="ProgressText"><asp:Literal ID="ProgressText" runat="server" /></div>
                </telerik:RadPageView>
            </telerik:RadMultiPage>
            <asp:Timer ID="UpdateTimer1" runat="server" Interval="2000" Enabled="false" OnTick="UpdateTimer1_Tick" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="HelpIcon" runat="server" Visible="false" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Always">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Next" OnClick="SaveIcon_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
