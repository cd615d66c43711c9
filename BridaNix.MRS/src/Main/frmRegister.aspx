<%@ Page Language="C#" Inherits="BridaNix.MRS.Main.frmRegister" CodeBehind="frmRegister.aspx.cs" MasterPageFile="~/MasterPages/Horizon/CustomerEntry.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:BreadcrumbsPanel ID="BreadcrumbsPanel1" runat="server" />
    <table class="PortalColumns">
        <tr>
            <td class="PortalSide">
                <wp:ImportantLinks ID="ImportantLinks1" runat="server" />
                <wp:RecentNews ID="RecentNews1" runat="server" />
                <wp:LiveChatIndicator ID="LiveChatIndicator1" runat="server" />
            </td>
            <td class="PortalMain">
                <wp:TipTextPanel ID="TipTextPanel1" runat="server" />
                <h2><ev:GlobalizedLabel ID="GlobalizedLabel7" runat="server" ResourceIDGlobal="@Register" /></h2>
                <table class="cDataTable">
                    <tr><td><ev:GlobalizedLabel ID="GlobalizedLabel6" runat="server" ResourceIDPage="ChooseUsername" /></td><td><asp:TextBox ID="UsernameBox" runat="server" /></td></tr>
                    <tr><td><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@Password" /></td><td><asp:TextBox ID="PasswordBox1" runat="server" TextMode="Password" /></td></tr>
                    <tr><td><ev:GlobalizedLabel ID="GlobalizedLabel2" runat="server" ResourceIDGlobal="@ConfirmPassword" /></td><td><asp:TextBox ID="PasswordBox2" runat="server" TextMode="Password" /></td></tr>
                    <tr><td></td><td><ev:GlobalizedCheckbox ID="RememberMeBox" runat="server" ResourceIDPage="RememberMe" /></td></tr>
                    <tr><td><ev:GlobalizedLabel ID="GlobalizedLabel3" runat="server" ResourceIDGlobal="@EmailAddress" /></td><td><asp:TextBox ID="EmailBox" runat="server" /></td></tr>
                    <tr><td><ev:GlobalizedLabel ID="GlobalizedLabel4" runat="server" ResourceIDGlobal="@FullName" /></td><td><asp:TextBox ID="RealNameBox" runat="server" /></td></tr>
                    <tr><td><ev:GlobalizedLabel ID="GlobalizedLabel5" runat="server" ResourceIDPage="TimeZone" /></td><td><asp:DropDownList ID="TimeZoneList" runat="server" /></td></tr>
                    <tr id="CaptchaRow" runat="server">
                        <td><ev:GlobalizedLabel ID="GlobalizedLabel10" runat="server" ResourceIDPage="CatpchaLabel" /></td>
                        <td><asp:Image ID="imgCaptcha" runat="server" /><br /><asp:TextBox ID="txtCaptcha" runat="server" /></td>
                    </tr>
                </table>
                <div class="ButtonBar">
                    <ev:SimpleButton ID="SubmitIcon" runat="server" ResourceIDGlobal="@Register" OnClick="SubmitIcon_Click" />
                    <ev:SimpleButton ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" OnClick="CancelIcon_Click" />
                </div>
            </td>
        </tr>
    </table>
</asp:Content>
