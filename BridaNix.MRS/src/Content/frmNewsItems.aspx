<%@ Page Language="C#" Inherits="BridaNix.MRS.Content.frmNewsItems" CodeBehind="frmNewsItems.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerSplit.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="AddItemIcon" runat="server" ResourceIDGlobal="ButtonBar_AddItem" />
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="HyperGrid1" NavigateTarget="doubleclick" />
    <ev:ButtonBarDeleteIcon ID="PurgeIcon" runat="server" ResourceIDGlobal="ButtonBar_Purge" HyperGridControl="HyperGrid1" Visible="false" OnClick="DeleteNewsItemIcon_Click" />
    <ev:ButtonBarIcon ID="UndeleteIcon" runat="server" ResourceIDGlobal="ButtonBar_UnDelete" Visible="false" OnClick="UnDeleteIcon_Click" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="HyperGrid1" OnClick="DeleteNewsItemIcon_Click" />
    <ev:ButtonBarIcon ID="SearchToggleIcon" runat="server" ResourceIDGlobal="ButtonBar_Search" ClientSideScriptOnClick="$('.SearchRow').toggle()" />
    <ev:ButtonBarIcon ID="RefreshIcon" runat="server" ResourceIDGlobal="ButtonBar_Refresh" OnClick="RefreshIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="SPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel3" runat="server">
        <ContentTemplate>
            <ev:GlobalizedLabel ID="lblSearch" runat="server" ResourceIDGlobal="@Search" />
            <ev:HyperTextBox ID="txtSearchString" runat="server" ButtonName="btnGo" />
            <asp:DropDownList ID="ddSearchType" runat="server" Visible="false" />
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
<asp:Content ContentPlaceHolderID="CntPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel5" runat="server">
        <ContentTemplate>
            <asp:Label ID="MessageCounterLabel" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
