<%@ Page Language="C#" Inherits="BridaNix.MRS.Alerts.frmAlerts" CodeBehind="frmAlerts.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnAdd" runat="server" ResourceIDGlobal="ButtonBar_New" ClientSideScriptOnClick="NewAlert();" />
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="HyperGrid1" NavigateTarget="doubleclick" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarIcon ID="btnShowHideSearchBar" runat="server" ResourceIDGlobal="ButtonBar_Search" ClientSideScriptOnClick="$('.SearchRow').toggle();" />
</asp:Content>
<asp:Content ContentPlaceHolderID="SPH" runat="server">
    <ev:GlobalizedLabel ID="lblSearch" runat="server" ResourceIDGlobal="@Search" />
    <asp:TextBox ID="txtSearchString" runat="server" />
    <asp:DropDownList ID="lstColumn" runat="server" />
    <ev:ButtonBarIcon ID="btnGo" runat="server" ResourceIDGlobal="ButtonBar_Search" />
    <ev:ButtonBarIcon ID="btnClear" runat="server" ResourceIDGlobal="ButtonBar_Clear" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <asp:HiddenField ID="HiddenFieldEditUrl" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="HyperGrid1" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
