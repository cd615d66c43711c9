<%@ Page Language="C#" Inherits="BridaNix.MRS.Content.frmKBOverview" CodeBehind="frmKBOverview.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="AddArticleIcon" runat="server" ResourceIDGlobal="ButtonBar_AddArticle" ClientSideScriptOnClick="OpenNewMessage('frmKBArticle.aspx?pagesrc=KBArticles', 800, 600)" />
    <ev:ButtonBarIcon ID="RefreshIcon" runat="server" ResourceIDGlobal="ButtonBar_Refresh" OnClick="RefreshIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <h2><%= PageString("TopArticles") %></h2>
    <hc:HyperGrid ID="HGTopArticles" runat="server" IsStaticGrid="true" />
    <h2><%= PageString("TopSuccessfulSearches") %></h2>
    <hc:HyperGrid ID="HGTopSuccessfulSearches" runat="server" IsStaticGrid="true" />
    <h2><%= PageString("TopEmptySearches") %></h2>
    <hc:HyperGrid ID="HGTopEmptySearches" runat="server" IsStaticGrid="true" />
    <h2><%= PageString("TopNoClickSearches") %></h2>
    <hc:HyperGrid ID="HGTopNoClickSearches" runat="server" IsStaticGrid="true" />
</asp:Content>
