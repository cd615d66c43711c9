<%@ Page Language="C#" Inherits="BridaNix.MRS.Chat.Channel.frmChatChannels" CodeBehind="frmChatChannels.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="uc" TagName="ChatChannelGrid" Src="~/UserControls/ChatChannelControls/ChatChannelGrid.ascx" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnNew" runat="server" ResourceIDGlobal="ButtonBar_New" />
    <ev:ButtonBarIcon ID="btnJoin" runat="server" ResourceIDGlobal="@Join" />
    <ev:ButtonBarIcon ID="btnView" runat="server" ResourceIDGlobal="ButtonBar_View" />
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" ResourceIDGlobal="ButtonBar_Edit" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" ResourceIDGlobal="ButtonBar_Delete" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarDeleteIcon ID="btnPurge" runat="server" ResourceIDGlobal="ButtonBar_Purge" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarIcon ID="btnUndelete" runat="server" ResourceIDGlobal="ButtonBar_UnDelete" />
    <ev:ButtonBarIcon ID="btnRefresh" runat="server" ResourceIDGlobal="ButtonBar_Refresh" />
</asp:Content>
<asp:Content ContentPlaceHolderID="SPH" runat="server">
    <ev:HyperTextBox ID="txtSearchString" runat="server" />
    <asp:DropDownList ID="ddSearchType" runat="server" />
    <ev:ButtonBarIcon ID="btnGo" runat="server" ResourceIDGlobal="ButtonBar_Search" />
    <ev:ButtonBarIcon ID="btnClear" runat="server" ResourceIDGlobal="ButtonBar_Clear" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <asp:Timer ID="tmrAutoGridUpdater" runat="server" Interval="30000" />
    <uc:ChatChannelGrid ID="ChatGrid" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="NavPH" runat="server">
    <hc:HyperPager ID="HyperPager1" runat="server" />
</asp:Content>
