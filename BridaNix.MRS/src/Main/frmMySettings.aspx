<%@ Page Language="C#" Inherits="BridaNix.MRS.Main.frmMySettings" CodeBehind="frmMySettings.aspx.cs" MasterPageFile="~/MasterPages/Horizon/CustomerEntry.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:BreadcrumbsPanel ID="BreadcrumbsPanel1" runat="server" />
    <wp:TipTextPanel runat="server" />
    <div id="EmailVerifyDiv" runat="server">
        <asp:Label ID="EmailVerifyLabel" runat="server" />
        <ev:SimpleButton ID="ResendIcon" runat="server" ResourceIDGlobal="@Send" OnClick="ResendIcon_Click" />
    </div>
    <table class="cDataTable">
        <tr><td><ev:GlobalizedLabel runat="server" ResourceIDGlobal="@FullName" /></td><td><asp:TextBox ID="RealNameBox" runat="server" /><asp:Label ID="RealNameLabel" runat="server" /></td></tr>
        <tr><td><ev:GlobalizedLabel runat="server" ResourceIDGlobal="@EmailAddress" /></td><td><asp:TextBox ID="EmailBox" runat="server" /><asp:Label ID="EmailLabel" runat="server" /></td></tr>
        <tr><td><ev:GlobalizedLabel runat="server" ResourceIDGlobal="@TimeZone" /></td><td><asp:DropDownList ID="TimeZoneList" runat="server" /></td></tr>
        <tr><td><ev:GlobalizedLabel runat="server" ResourceIDGlobal="@Language" /></td><td><asp:DropDownList ID="LanguageList1" runat="server" /></td></tr>
    </table>
    <div class="ButtonBar"><ev:SimpleButton ID="SaveDetailsIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" /></div>
    <asp:Panel ID="ChangePasswordPanel" runat="server">
        <table class="cDataTable">
            <tr><td><ev:GlobalizedLabel runat="server" ResourceIDGlobal="@VerifyOldPassword" /></td><td><asp:TextBox ID="OldPasswordBox" runat="server" TextMode="Password" /></td></tr>
            <tr><td><ev:GlobalizedLabel runat="server" ResourceIDGlobal="@Password" /></td><td><asp:TextBox ID="PasswordBox1" runat="server" TextMode="Password" /></td></tr>
            <tr><td><ev:GlobalizedLabel runat="server" ResourceIDGlobal="@ConfirmPassword" /></td><td><asp:TextBox ID="PasswordBox2" runat="server" TextMode="Password" /></td></tr>
        </table>
        <div class="ButtonBar"><ev:SimpleButton ID="SavePasswordIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" /></div>
    </asp:Panel>
</asp:Content>
