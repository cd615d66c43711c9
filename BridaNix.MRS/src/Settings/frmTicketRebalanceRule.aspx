<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmTicketRebalanceRule" CodeBehind="frmTicketRebalanceRule.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveTextImageButton_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" NavigateURL="frmTicketRebalanceRules.aspx" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <table class="SettingsContainer">
        <hc:TextSetting ID="txtRuleName" runat="server" LabelResourceID="@Name" RequiresValue="true" />
        <hc:DropDownSetting ID="ddlGroup" runat="server" LabelResourceID="@Group" RequiresValue="true" />
        <hc:CheckBoxListSetting ID="chklistUsers" runat="server" LabelResourceID="@Agents" />
        <hc:TimeFrameSetting ID="tfHoldComposeSeconds" runat="server" LabelResourceID="HoldSecondsCompose" TimeFrameType="SecondsThruHours" DefaultNumber="5" DefaultSelection="minutes" />
        <hc:TimeFrameSetting ID="tfHoldReadSeconds" runat="server" LabelResourceID="HoldSecondsTicketRead" TimeFrameType="SecondsThruHours" DefaultNumber="5" DefaultSelection="minutes" />
        <hc:TimeFrameSetting ID="tfHoldAssignedSeconds" runat="server" LabelResourceID="HoldSecondsTicketAssigned" TimeFrameType="SecondsThruHours" DefaultNumber="5" DefaultSelection="minutes" />
        <hc:TimeFrameSetting ID="tfHoldPinnedSeconds" runat="server" LabelResourceID="HoldSecondsPinnedTicket" TimeFrameType="SecondsThruHours" DefaultNumber="5" DefaultSelection="minutes" ShowCheckbox="true" />
        <hc:TimeFrameSetting ID="tfRebalanceOnIntervalSeconds" runat="server" LabelResourceID="RebalanceOnInterval" TimeFrameType="SecondsThruHours" DefaultNumber="5" DefaultSelection="minutes" ShowCheckbox="true" />
        <ev:DateTimeSetting ID="timeRebalance1" runat="server" LabelResourceID="RebalanceAtTimes" Mode="Time" ShowCheckbox="true" />
        <ev:DateTimeSetting ID="timeRebalance2" runat="server" Mode="Time" ShowCheckbox="true" />
        <ev:DateTimeSetting ID="timeRebalance3" runat="server" Mode="Time" ShowCheckbox="true" />
        <hc:CheckBoxSetting ID="chkExecuteOnAgentActivate" runat="server" CheckBoxResourceID="ExecuteOnAgentActivate" />
        <hc:CheckBoxSetting ID="chkExecuteOnAgentDeactivate" runat="server" CheckBoxResourceID="ExecuteOnAgentDeactivate" />
    </table>
</asp:Content>
