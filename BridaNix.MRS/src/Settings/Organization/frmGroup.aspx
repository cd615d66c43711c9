<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.Organization.frmGroup" CodeBehind="naGroup.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" AutoEventWireup="false" %>
<%@ Register TagPrefix="uc" TagName="CustomFieldEditor" Src="~/UserControls/CustomFieldEditor.ascx" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnSave" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="btnAdd" runat="server" ResourceIDGlobal="ButtonBar_AddUser" />
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarIcon ID="ReturnIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server" MultiPageID="MP1" SelectedIndex="0">
        <Tabs>
            <telerik:RadTab Text="@Settings" PageViewID="PageViewSettings" />
            <telerik:RadTab Text="@Users" PageViewID="PageViewUsers" />
            <telerik:RadTab Text="#Settings.Organization.frmGroup_TicketTimeEstimates" PageViewID="PageViewTicketTimeEstimates" />
            <telerik:RadTab Text="#Settings.Organization.frmGroup_ChatTimeEstimates" PageViewID="PageViewChatTimeEstimates" />
            <telerik:RadTab Text="@CustomFields" PageViewID="PageViewCustomFields" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageViewSettings" runat="server">
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:DropDownSetting ID="ddlDepartment" runat="server" LabelResourceID="@Department" RequiresValue="true" />
                <hc:TextSettingEx ID="txtName" runat="server" LabelResourceID="@GroupName" RequiresValue="true" />
                <hc:DropDownSetting ID="ddlTicketDistributionMethod" runat="server" LabelResourceID="~Settings.Organization.frmGroups_TicketDistributionMethod" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewUsers" runat="server">
            <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <hc:HyperGrid ID="HyperGrid1" runat="server" OnRegenerateGrid="HyperGrid1_RegenerateGrid" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewTicketTimeEstimates" runat="server">
            <hc:SettingsContainer ID="SettingsContainer2" runat="server">
                <hc:NumberSetting ID="txtTicketEstimateCreated" runat="server" LabelResourceID="@Created" NumberMode="Double" />
                <hc:NumberSetting ID="txtTicketEstimateTransferred" runat="server" LabelResourceID="@Transfer" NumberMode="Double" />
                <hc:NumberSetting ID="txtTicketEstimateIncomingMsg" runat="server" LabelResourceID="@Incoming" NumberMode="Double" />
                <hc:NumberSetting ID="txtTicketEstimateOutgoingMsg" runat="server" LabelResourceID="@Outgoing" NumberMode="Double" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewChatTimeEstimates" runat="server">
            <hc:SettingsContainer ID="SettingsContainer3" runat="server">
                <hc:NumberSetting ID="txtChatEstimateStarted" runat="server" LabelResourceID="@Started" NumberMode="Double" />
                <hc:NumberSetting ID="txtChatEstimateTransferred" runat="server" LabelResourceID="@Transfer" NumberMode="Double" />
                <hc:NumberSetting ID="txtChatEstimateIncomingMsg" runat="server" LabelResourceID="@Incoming" NumberMode="Double" />
                <hc:NumberSetting ID="txtChatEstimateOutgoingMsg" runat="server" LabelResourceID="@Outgoing" NumberMode="Double" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewCustomFields" runat="server">
            <uc:CustomFieldEditor ID="CustomFieldViewer" runat="server" />
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
<asp:Content ContentPlaceHolderID="Scripts" runat="server">
    <script type="text/javascript">function DoubleClickBehavior() { <%= EditButtonPostbackScript %>; }</script>
</asp:Content>
