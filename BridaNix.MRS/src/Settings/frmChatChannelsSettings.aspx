<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmChatChannelsSettings" CodeBehind="frmChatChannelsSettings.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="uc" TagName="ChatChannelGrid" Src="~/UserControls/ChatChannelControls/ChatChannelGrid.ascx" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnNew" runat="server" ResourceIDGlobal="ButtonBar_New" />
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="HyperGrid1" />
</asp:Content>
<asp:Content ContentPlaceHolderID="BrPH" runat="server">
    <ev:ButtonBarIcon ID="btnRefresh" runat="server" ResourceIDGlobal="ButtonBar_Refresh" />
</asp:Content>
<asp:Content ContentPlaceHolderID="SPH" runat="server">
    <asp:DropDownList ID="ddSearchType" runat="server" />
    <ev:HyperTextBox ID="txtSearchString" runat="server" />
    <ev:ButtonBarIcon ID="btnGo" runat="server" ResourceIDGlobal="ButtonBar_Search" />
    <ev:ButtonBarIcon ID="btnClear" runat="server" ResourceIDGlobal="ButtonBar_Clear" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <asp:Timer ID="tmrAutoGridUpdater" runat="server" Interval="30000" />
    <uc:ChatChannelGrid ID="ChatGrid" runat="server" />
</asp:Content>
