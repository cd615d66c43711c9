<%@ Page Language="C#" Inherits="BridaNix.MRS.Tickets.frmTickets" CodeBehind="frmTickets.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerSplit.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnTransfer" runat="server" ResourceIDGlobal="ButtonBar_Transfer" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="HyperGrid1" ConfirmResourceIDGlobal="Tickets.frmTickets_ConfirmDelete" />
    <ev:ButtonBarDeleteIcon ID="btnSpam" runat="server" ResourceIDGlobal="ButtonBar_Spam" HyperGridControl="HyperGrid1" ConfirmResourceIDGlobal="Tickets.frmTickets_ConfirmDeleteAsSpam" />
    <ev:ButtonBarDeleteIcon ID="btnPurge" runat="server" ResourceIDGlobal="ButtonBar_Purge" HyperGridControl="HyperGrid1" ConfirmResourceIDGlobal="@TicketPurge" />
    <ev:ButtonBarIcon ID="btnRestore" runat="server" ResourceIDGlobal="ButtonBar_UnDelete" />
    <ev:ButtonBarIcon ID="btnGridSetup" runat="server" ResourceIDGlobal="@Columns" />
    <ev:ButtonBarIcon ID="SearchIcon" runat="server" ResourceIDGlobal="ButtonBar_Search" />
    <ev:ButtonBarIcon ID="RefreshIcon" runat="server" ResourceIDGlobal="ButtonBar_Refresh" />
</asp:Content>
<asp:Content ContentPlaceHolderID="SPH" runat="server">
    <ev:GlobalizedLabel ID="lblSearch" runat="server" ResourceIDGlobal="@Search" />
    <ev:HyperTextBox ID="txtSearchString" runat="server" />
    <asp:DropDownList ID="drpSearchType" runat="server" />
    <ev:ButtonBarIcon ID="btnGo" runat="server" ResourceIDGlobal="ButtonBar_Search" />
    <ev:ButtonBarIcon ID="btnClear" runat="server" ResourceIDGlobal="ButtonBar_Clear" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SuperHyperGrid ID="HyperGrid1" runat="server" />
    <asp:LinkButton ID="lnkRefresh" runat="server" Style="display: none" />
    <hc:SessionKeyField ID="SessionKey" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="CntPH" runat="server">
    <asp:Label ID="MessageCounterLabel" runat="server" />
</asp:Content>
