<%@ Page Language="C#" Inherits="BridaNix.MRS.Content.frmKBArticles" CodeBehind="frmKBArticles.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerSplit.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel4" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="AddArticleIcon" runat="server" ResourceIDGlobal="ButtonBar_AddArticle" />
            <ev:ButtonBarIcon ID="MoveIcon" runat="server" ResourceIDGlobal="ButtonBar_Move" Visible="false" />
            <ev:ButtonBarEditIcon ID="EditIcon" runat="server" HyperGridControl="HyperGrid1" NavigateTarget="doubleclick" />
            <ev:ButtonBarDeleteIcon ID="PurgeIcon" runat="server" ResourceIDGlobal="ButtonBar_Purge" HyperGridControl="HyperGrid1" Visible="false" OnClick="DeleteIcon_Click" />
            <ev:ButtonBarIcon ID="UndeleteIcon" runat="server" ResourceIDGlobal="ButtonBar_UnDelete" Visible="false" OnClick="UnDeleteIcon_Click" />
            <ev:ButtonBarDeleteIcon ID="DeleteIcon" runat="server" HyperGridControl="HyperGrid1" OnClick="DeleteIcon_Click" />
            <ev:ButtonBarIcon ID="SearchToggleIcon" runat="server" ResourceIDGlobal="ButtonBar_Search" ClientSideScriptOnClick="$('.SearchRow').toggle()" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="UpdatePanel6" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="RefreshIcon" runat="server" ResourceIDGlobal="ButtonBar_Refresh" />
        </ContentTemplate>
    </asp:UpdatePanel>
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
