<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.Organization.frmUserInGroup" CodeBehind="frmUserInGroup.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" AutoEventWireup="false" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnSave" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:DropDownSetting ID="ddlAgent" runat="server" LabelResourceID="@Agent" RequiresValue="true" />
                <hc:DropDownSetting ID="ddlWeight" runat="server" LabelResourceID="WorkloadWeight" />
                <hc:NumberCheckBoxSetting ID="txtMaxTickets" runat="server" LabelResourceID="MaxActiveTickets" RequiresValue="false" RequireValueIfChecked="true" />
                <hc:NumberCheckBoxSetting ID="txtIdleLogoffMinutes" runat="server" LabelResourceID="AutoLogout" RightLabelResourceID="HoursIdle" RequiresValue="false" RequireValueIfChecked="true" />
                <hc:CheckBoxSetting ID="chkIdleHandoff" runat="server" CheckBoxResourceID="HandoffTicketsOnLogout" />
                <hc:CheckBoxSetting ID="chkIdleAlertAdmin" runat="server" CheckBoxResourceID="AlertAdminOnLogout" />
                <hc:CheckBoxSetting ID="chkChatEnabled" runat="server" CheckBoxResourceID="EnableChat" />
            </hc:SettingsContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
