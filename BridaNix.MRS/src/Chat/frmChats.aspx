<%@ Page Language="C#" Inherits="BridaNix.MRS.Chat.frmChats" CodeBehind="frmChats.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerSplit.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnTransfer" runat="server" ResourceIDGlobal="ButtonBar_Transfer" />
    <ev:ButtonBarIcon ID="btnRefresh" runat="server" ResourceIDGlobal="ButtonBar_Refresh" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SessionKeyField ID="SessionKey" runat="server" />
    <hc:SuperHyperGrid ID="HyperGrid1" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="CntPH" runat="server">
    <asp:Label ID="MessageCounterLabel" runat="server" />
</asp:Content>
