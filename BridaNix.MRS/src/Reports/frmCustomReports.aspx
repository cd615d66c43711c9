<%@ Page Language="C#" AutoEventWireup="false" Inherits="BridaNix.MRS.Reports.frmCustomReports" CodeBehind="frmCustomReports.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnAdd" runat="server" ResourceIDGlobal="ButtonBar_New" NavigateURL="frmCustomReport.aspx" />
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="grdCustomReports" NavigateTarget="doubleclick" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="grdCustomReports" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="grdCustomReports" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="NavPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <hc:HyperPager ID="HyperPager1" runat="server" HyperGridControl="grdCustomReports" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
