<%@ Page Language="C#" Inherits="BridaNix.MRS.Common.Modals.frmAbout" CodeBehind="frmAbout.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnClose" runat="server" ResourceIDGlobal="ButtonBar_Close" ClientSideScriptOnClick="ClosePopup()" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <h2><asp:Literal ID="ProductName" runat="server" /></h2>
    <p><asp:Literal ID="ProductVersion" runat="server" /></p>
    <p><asp:Literal ID="CopyrightInfo" runat="server" /> <asp:Literal ID="RightsInfo" runat="server" /></p>
    <p><asp:Literal ID="aboutDisclaimer" runat="server" /></p>
</asp:Content>
