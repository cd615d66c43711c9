<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.WhosOnControls.WhosOnPageSummary" CodeBehind="WhosOnPageSummary.ascx.cs" %>
<table class="PreviewTable">
    <tr><td><ev:GlobalizedLabel ID="lblTYPEHits" runat="server" ResourceIDGlobal="@Hits" /></td><td><asp:Label ID="lblHits" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPEInitialPageTitle" runat="server" ResourceIDGlobal="@InitialPage" /></td><td><asp:Label ID="lblInitialPageTitle" runat="server" /></td></tr>
    <tr id="trInitialVirtualPage" runat="server"><td><ev:GlobalizedLabel ID="lblTYPEInitialVirtualPage" runat="server" ResourceIDGlobal="@InitialVirtualPage" /></td><td><asp:Label ID="lblInitialVirtualPage" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPEInitialReferrer" runat="server" ResourceIDGlobal="@InitialReferrer" /></td><td><asp:Label ID="lblInitialReferrer" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPECurrentPageTitle" runat="server" ResourceIDGlobal="@CurrentPage" /></td><td><asp:Label ID="lblCurrentPageTitle" runat="server" /></td></tr>
    <tr id="trCurrentVirtualPage" runat="server"><td><ev:GlobalizedLabel ID="lblTYPECurrentVirtualPage" runat="server" ResourceIDGlobal="@CurrentVirtualPage" /></td><td><asp:Label ID="lblCurrentVirtualPage" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPECurrentReferrer" runat="server" ResourceIDGlobal="@CurrentReferrer" /></td><td><asp:Label ID="lblCurrentReferrer" runat="server" /></td></tr>
</table>
<hc:HyperGrid ID="HyperGrid1" runat="server" />
