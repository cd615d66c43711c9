<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmInviteAgentChat" CodeBehind="../UserControls/Popups/frmInviteAgentVisitor.ascx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <div id="divNoAgentsArea" runat="server" visible="false"><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDPage="NoAgentsAvailable" /></div>
    <div id="divSelectedAgentNotAvailable" runat="server" visible="false"><ev:GlobalizedLabel ID="GlobalizedLabel2" runat="server" ResourceIDPage="SelectedAgentNotAvailable" /></div>
    <div id="divAgentInvitationArea" runat="server">
        <hc:SettingsContainer runat="server">
            <hc:DropDownSetting ID="ddAgent" runat="server" LabelResourceID="@Agent" />
            <hc:TextSetting ID="lblNoAgents" runat="server" LabelResourceID="@Agent" Visible="false" />
            <hc:TextSetting ID="lblPredefinedRecipient" runat="server" LabelResourceID="@To" Visible="false" />
            <hc:TextSetting ID="lblExisting" runat="server" LabelResourceID="@ChatChannel" Visible="false" />
            <hc:TextSetting ID="lblRelatedChat" runat="server" LabelResourceID="@ChatNumber" Visible="false" />
            <hc:TextSetting ID="lblRelatedtTicket" runat="server" LabelResourceID="@TicketNumber" Visible="false" />
            <hc:MultiLineTextSetting ID="txtMessage" runat="server" LabelResourceID="@Message" />
        </hc:SettingsContainer>
    </div>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnSend" runat="server" ResourceIDGlobal="ButtonBar_Send" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
