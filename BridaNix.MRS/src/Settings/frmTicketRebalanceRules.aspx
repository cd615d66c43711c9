<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmTicketRebalanceRules" CodeBehind="frmTicketRebalanceRules.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" AutoEventWireup="false" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnAdd" runat="server" ResourceIDGlobal="ButtonBar_AddRule" NavigateURL="frmTicketRebalanceRule.aspx" />
    <ev:ButtonBarIcon ID="btnEdit" runat="server" ResourceIDGlobal="ButtonBar_Edit" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="HyperGrid1" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="HyperGrid1" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="NavPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <hc:HyperPager ID="HyperPager1" runat="server" HyperGridControl="HyperGrid1" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
