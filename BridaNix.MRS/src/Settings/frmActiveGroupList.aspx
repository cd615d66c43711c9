<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmActiveGroupList" CodeBehind="frmActiveGroupList.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="tw" Namespace="Telerik.WebControls" Assembly="Telerik.Web.UI" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="StartAllChatIcon" runat="server" ResourceIDGlobal="ButtonBar_Start" OnClick="StartChat_Click" />
    <ev:ButtonBarIcon ID="StopAllChatIcon" runat="server" ResourceIDGlobal="ButtonBar_Stop" OnClick="StopChat_Click" />
    <ev:ButtonBarIcon ID="PauseChatIcon" runat="server" ResourceIDGlobal="ButtonBar_ToggleAFK" OnClick="PauseChat_Click" />
    <ev:ButtonBarIcon ID="StartAllIcon" runat="server" ResourceIDGlobal="ButtonBar_Start" OnClick="Start_Click" />
    <ev:ButtonBarIcon ID="StopAllIcon" runat="server" ResourceIDGlobal="ButtonBar_Stop" OnClick="Stop_Click" />
    <ev:ButtonBarIcon ID="BackIcon" runat="server" ResourceIDGlobal="ButtonBar_Back" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <tw:RadTabStrip ID="TabStrip" runat="server" MultiPageID="MP1" SelectedIndex="0">
        <Tabs>
            <tw:Tab ID="tabChats" Text="#Settings.frmActiveGroupList_ChatGroups" />
            <tw:Tab ID="tabTickets" Text="#Settings.frmActiveGroupList_TicketGroups" />
        </Tabs>
    </tw:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <tw:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <tw:PageView ID="PVChats" runat="server">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <hc:HyperGrid ID="HyperGrid2" runat="server" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </tw:PageView>
        <tw:PageView ID="PVTickets" runat="server">
            <asp:UpdatePanel ID="UP1" runat="server">
                <ContentTemplate>
                    <hc:HyperGrid ID="HyperGrid1" runat="server" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </tw:PageView>
    </tw:RadMultiPage>
</asp:Content>
