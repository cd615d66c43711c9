<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmUsers" CodeBehind="frmUsers.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="AddAgentIcon" runat="server" ResourceIDGlobal="ButtonBar_AddUser" />
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="HyperGrid1" OnClick="DeleteUserIcon_Click" />
    <ev:ButtonBarIcon ID="SearchToggleIcon" runat="server" ResourceIDGlobal="ButtonBar_Search" ClientSideScriptOnClick="$('.SearchRow').toggle()" />
    <ev:ButtonBarIcon ID="RefreshIcon" runat="server" ResourceIDGlobal="ButtonBar_Refresh" OnClick="RefreshIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="SPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel3" runat="server">
        <ContentTemplate>
            <ev:GlobalizedLabel ID="lblSearch" runat="server" ResourceIDGlobal="@Search" />
            <ev:HyperTextBox ID="txtSearchString" runat="server" />
            <asp:DropDownList ID="ddSearchType" runat="server" />
            <ev:ButtonBarIcon ID="btnGo" runat="server" ResourceIDGlobal="ButtonBar_Search" OnClick="btnGo_Click" />
            <ev:ButtonBarIcon ID="btnClear" runat="server" ResourceIDGlobal="ButtonBar_Clear" OnClick="btnClear_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="HyperGrid1" runat="server" OnRegenerateGrid="HyperGrid1_RegenerateGrid" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="NavPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <hc:HyperPager ID="HyperPager1" runat="server" HyperGridControl="HyperGrid1" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
