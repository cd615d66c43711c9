<%@ Page Language="C#" Inherits="BridaNix.MRS.About.About" CodeBehind="default.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <h2><asp:Literal ID="ProductNameAndVersion" runat="server" /></h2>
    <p><asp:Literal ID="Copy1" runat="server" /></p>
    <p><asp:HyperLink ID="SiteLink" runat="server" Target="_blank" Text="www.product-site.example" /></p>
</asp:Content>
