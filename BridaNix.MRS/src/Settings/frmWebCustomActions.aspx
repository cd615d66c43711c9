<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmWebCustomActions" CodeBehind="frmWebCustomActions.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" AutoEventWireup="false" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="NewIcon" runat="server" ResourceIDGlobal="ButtonBar_New" NavigateURL="frmWebCustomAction.aspx" />
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="grdCustomLinks" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="grdCustomLinks" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <hc:HyperGrid ID="grdCustomLinks" runat="server" />
</asp:Content>
