<%@ Page Language="C#" AutoEventWireup="false" Inherits="BridaNix.MRS.Reports.frmFavoriteReports" CodeBehind="frmFavoriteReports.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="grdFavoriteReports" NavigateTarget="doubleclick" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="grdFavoriteReports" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="grdFavoriteReports" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="NavPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <hc:HyperPager ID="HyperPager1" runat="server" HyperGridControl="grdFavoriteReports" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
