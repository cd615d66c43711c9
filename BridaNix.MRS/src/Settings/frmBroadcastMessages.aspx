<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmBroadcastMessages" CodeBehind="frmBroadcastMessages.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnNew" runat="server" ResourceIDGlobal="ButtonBar_New" />
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="HyperGrid1" NavigateTarget="doubleclick" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarIcon ID="btnSend" runat="server" ResourceIDGlobal="ButtonBar_Send" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="GridContextMenu" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="HyperGrid1" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
