<%@ Page Language="C#" Inherits="BridaNix.MRS.Main.frmVerifyAccount" CodeBehind="frmVerifyAccount.aspx.cs" MasterPageFile="~/MasterPages/Horizon/CustomerEntry.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:BreadcrumbsPanel ID="BreadcrumbsPanel1" runat="server" />
    <wp:TipTextPanel ID="TipTextPanel1" runat="server" />
    <h2><ev:GlobalizedLabel ID="GlobalizedLabel7" runat="server" ResourceIDPage="VerificationResults" /></h2>
    <p><asp:Label ID="VerificationResultsLabel" runat="server" /></p>
    <div class="ButtonBar">
        <ev:SimpleButton ID="ContinueIcon" runat="server" ResourceIDGlobal="ButtonBar_Continue" OnClick="VerificationContinueButton_Click" />
    </div>
</asp:Content>
