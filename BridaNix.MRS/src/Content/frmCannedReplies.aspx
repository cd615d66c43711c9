<%@ Page Language="C#" Inherits="BridaNix.MRS.Content.frmCannedReplies" CodeBehind="frmCannedReplies.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerSplit.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="AddResponseIcon" runat="server" ResourceIDGlobal="ButtonBar_New" />
    <ev:ButtonBarEditIcon ID="EditIcon" runat="server" HyperGridControl="HyperGrid1" NavigateTarget="doubleclick" />
    <ev:ButtonBarDeleteIcon ID="PurgeIcon" runat="server" ResourceIDGlobal="ButtonBar_Purge" HyperGridControl="HyperGrid1" Visible="false" OnClick="DeleteIcon_Click" />
    <ev:ButtonBarIcon ID="UndeleteIcon" runat="server" ResourceIDGlobal="ButtonBar_UnDelete" Visible="false" OnClick="UnDeleteIcon_Click" />
    <ev:ButtonBarDeleteIcon ID="DeleteIcon" runat="server" HyperGridControl="HyperGrid1" OnClick="DeleteIcon_Click" />
    <ev:ButtonBarIcon ID="SearchToggleIcon" runat="server" ResourceIDGlobal="ButtonBar_Search" ClientSideScriptOnClick="$('.SearchRow').toggle()" />
    <ev:ButtonBarIcon ID="RefreshIcon" runat="server" ResourceIDGlobal="ButtonBar_Refresh" />
</asp:Content>
<asp:Content ContentPlaceHolderID="SPH" runat="server">
    <ev:HyperTextBox ID="txtSearchString" runat="server" AutoPostBack="true" OnTextChanged="btnGo_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <hc:HyperGrid ID="HyperGrid1" runat="server" OnRegenerateGrid="HyperGrid1_RegenerateGrid" />
</asp:Content>
<asp:Content ContentPlaceHolderID="NavPH" runat="server">
    <hc:HyperPager ID="HyperPager1" runat="server" HyperGridControl="HyperGrid1" />
</asp:Content>
<asp:Content ContentPlaceHolderID="CntPH" runat="server">
    <asp:Label ID="MessageCounterLabel" runat="server" />
</asp:Content>
