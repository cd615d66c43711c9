<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmChatChannelPermission" CodeBehind="frmChatChannelPermission.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnSave" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:DropDownSetting ID="ddCriteria" runat="server" LabelResourceID="@Criteria" AutoPostBack="true" />
                <hc:DropDownSetting ID="ddDepartments" runat="server" LabelResourceID="@Department" />
                <hc:DropDownSetting ID="ddGroups" runat="server" LabelResourceID="@Group" />
                <hc:DropDownSetting ID="ddAgents" runat="server" LabelResourceID="@Agent" />
                <hc:DropDownSetting ID="ddAccess" runat="server" LabelResourceID="@Access" />
            </hc:SettingsContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
