<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmWhosOnSettings" CodeBehind="CallbackSettings.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="btnSave" runat="server" ResourceIDGlobal="ButtonBar_Save" />
            <telerik:RadMenu ID="GenerateMenu" runat="server">
                <Items>
                    <telerik:RadMenuItem ID="GenerateMenuItem" Text="@Generate">
                        <Items>
                            <telerik:RadMenuItem ID="RadMenuItem1" Text="@HTTPScript" Value="*HTTPSCRIPT" />
                            <telerik:RadMenuItem ID="RadMenuItem2" Text="@HTTPSScript" Value="*HTTPSSCRIPT" />
                        </Items>
                    </telerik:RadMenuItem>
                </Items>
            </telerik:RadMenu>
            <ev:ButtonBarIcon ID="CopyIcon" runat="server" ResourceIDGlobal="@Copy" ClientSideScriptOnClick="$('textarea[id$=txtTrackingScript_SettingText]').select()" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server">
        <Tabs>
            <telerik:RadTab ID="tabOptions" Text="@Options" />
            <telerik:RadTab ID="tabPageHistory" Text="@PageHistory" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server">
        <telerik:RadPageView ID="PageViewOptions" runat="server">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                        <hc:NumberSetting ID="txtCallbackSeconds" runat="server" LabelResourceID="@CallbackInterval" RightLabelResourceID="@Seconds" />
                        <hc:NumberSetting ID="txtPurgeIdleMinutes" runat="server" LabelResourceID="@PurgeIdleUsers" RightLabelResourceID="@Minutes" />
                        <hc:TimeFrameSetting ID="tfPurgeRemoved" runat="server" LabelResourceID="@PurgeRemovedUsers" />
                        <hc:TimeFrameSetting ID="tfPurgePending" runat="server" LabelResourceID="@PurgePendingUsers" />
                        <hc:TimeFrameSetting ID="tfInvitationTimeout" runat="server" LabelResourceID="@InvitationTimeout" />
                        <hc:DropDownSetting ID="ddlHorizontalAlign" runat="server" LabelResourceID="HorizontalOffset" />
                        <hc:NumberSetting ID="txtHorizontalOffset" runat="server" />
                        <hc:DropDownSetting ID="ddlVerticalAlignment" runat="server" LabelResourceID="VerticalOffset" />
                        <hc:NumberSetting ID="txtVerticalOffset" runat="server" />
                        <hc:CheckBoxSetting ID="chkEnableAbsolutePosition" runat="server" CheckBoxResourceID="EnableAbsolutePosition" />
                    </hc:SettingsContainer>
                    <hc:SettingsContainer ID="SettingsContainer2" runat="server">
                        <hc:SettingsHeader ID="header1" runat="server" LabelResourceID="TrackingInstructions" />
                        <hc:TextSetting ID="txtVirtualPage" runat="server" LabelResourceID="@VirtualPage" />
                        <hc:MultiLineTextSetting ID="txtTrackingScript" runat="server" LabelResourceID="TrackingScript" Rows="6" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewHistory" runat="server">
            <asp:UpdatePanel ID="UpdatePanel7" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="HistoryContainer" runat="server">
                        <hc:NumberSetting ID="txtPageHistoryLimit" runat="server" LabelResourceID="TotalPageLimit" />
                        <hc:NumberSetting ID="txtFirstPages" runat="server" LabelResourceID="FirstXPages" />
                        <hc:NumberSetting ID="txtLastPages" runat="server" LabelResourceID="LastXPages" />
                        <hc:CheckBoxSetting ID="chkEnableTruncating" runat="server" CheckBoxResourceID="EnableTruncating" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
