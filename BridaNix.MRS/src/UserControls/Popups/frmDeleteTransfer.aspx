<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmDeleteTransfer" CodeBehind="frmDeleteTransfer.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <table class="SettingsContainer">
        <hc:SettingsHeader ID="hdrSelectText" runat="server" Mode="RegularText" />
        <hc:DropDownSetting ID="ddlTicketAction" runat="server" LabelResourceID="@Tickets" RequiresValue="true" />
        <hc:DropDownSetting ID="ddlChatAction" runat="server" LabelResourceID="@Chats" RequiresValue="true" />
    </table>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="OkIcon" runat="server" ResourceIDGlobal="ButtonBar_OK" />
    <ev:ButtonBarIcon ID="CancelButton" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup()" />
</asp:Content>
