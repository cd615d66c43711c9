<%@ Page Language="C#" Inherits="BridaNix.MRS.Login" CodeBehind="Login.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Login.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <table class="LoginTable">
        <tr><td colspan="2"><ev:GlobalizedLabel ID="Glbl1" runat="server" ResourceIDPage="PleaseLogin" /></td></tr>
        <tr id="trTheError" runat="server" visible="false"><td colspan="2" class="LoginError"><asp:Label ID="TheError" runat="server" /></td></tr>
        <tr>
            <td><ev:GlobalizedLabel ID="Glbl2" runat="server" ResourceIDGlobal="@Username" /></td>
            <td><asp:TextBox ID="txtUserName" runat="server" /></td>
        </tr>
        <tr>
            <td><ev:GlobalizedLabel ID="Glbl3" runat="server" ResourceIDGlobal="@Password" /></td>
            <td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td>
        </tr>
        <tr>
            <td><ev:GlobalizedLabel ID="Glbl4" runat="server" ResourceIDGlobal="@Language" /></td>
            <td><asp:DropDownList ID="LanguageList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="LanguageList_SelectedIndexChanged" /></td>
        </tr>
        <tr><td></td><td><asp:CheckBox ID="chkAutoLogin" runat="server" /></td></tr>
    </table>
    <div class="ButtonBar">
        <asp:ImageButton ID="btnEnterClick" runat="server" OnClick="btnEnterClick_Click" AlternateText="" />
        <ev:ButtonBarIcon ID="LoginImageButton" runat="server" ResourceIDGlobal="@Login" OnClick="LoginImageButton_Click" />
        <ev:ButtonBarIcon ID="HelpImageButton" runat="server" ResourceIDGlobal="@Help" NavigateTarget="_blank" />
    </div>
</asp:Content>
