<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmWhosOnFilters" CodeBehind="frmWhosOnFilters.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="btnNewFilter" runat="server" ResourceIDGlobal="ButtonBar_New" />
            <ev:ButtonBarEditIcon ID="btnEditFilter" runat="server" HyperGridControl="HyperGrid1" />
            <ev:ButtonBarDeleteIcon ID="btnDeleteFilter" runat="server" HyperGridControl="HyperGrid1" />
            <ev:ButtonBarIcon ID="btnSearch" runat="server" ResourceIDGlobal="ButtonBar_Search" ClientSideScriptOnClick="$('.SearchRow').toggle()" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="BrPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="btnRefresh" runat="server" ResourceIDGlobal="ButtonBar_Refresh" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="SPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel6" runat="server">
        <ContentTemplate>
            <ev:GlobalizedLabel ID="lblSearch" runat="server" ResourceIDGlobal="@Search" />
            <ev:HyperTextBox ID="txtSearchString" runat="server" />
            <asp:DropDownList ID="ddSearchType" runat="server" />
            <ev:ButtonBarIcon ID="btnGo" runat="server" ResourceIDGlobal="ButtonBar_Search" />
            <ev:ButtonBarIcon ID="btnClear" runat="server" ResourceIDGlobal="ButtonBar_Clear" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel3" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="HyperGrid1" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
