<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmHelp" CodeBehind="frmHelp.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="CancelButton" runat="server" ResourceIDGlobal="ButtonBar_Close" ClientSideScriptOnClick="ClosePopup()" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Label ID="InjectScript" runat="server" />
    <h3><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDPage="HelpWith" /> <asp:Literal ID="ProductName" runat="server" /></h3>
    <ul>
        <li><asp:Literal ID="HelpForThisPage" runat="server" /></li>
        <li><asp:Literal ID="HelpContents" runat="server" /></li>
        <li><asp:Literal ID="HelpSearch" runat="server" /></li>
    </ul>
    <p><ev:GlobalizedLabel ID="GlobalizedLabel2" runat="server" ResourceIDGlobal="@AboutThisProduct" /> <a id="STLink" runat="server" href="~/About/default.aspx" target="_blank">BridaNix</a></p>
</asp:Content>
