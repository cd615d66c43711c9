<%@ Page Language="C#" Inherits="BridaNix.MRS.Main.frmSurvey" CodeBehind="frmSurvey.aspx.cs" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title></title>
</head>
<body class="Portal">
    <form id="form1" runat="server">
        <asp:ScriptManager ID="SM1" runat="server" />
        <h2><asp:Label ID="TitleLabel" runat="server" /></h2>
        <wp:TipTextPanel ID="TipText1" runat="server" />
        <asp:Panel ID="SurveyPanel" runat="server">
            <asp:Literal ID="IntroLiteral" runat="server" />
            <asp:PlaceHolder ID="SurveyPlaceHolder" runat="server" />
        </asp:Panel>
        <asp:Panel ID="ThankYouPanel" runat="server" Visible="false">
            <asp:Label ID="ThankYouLabel" runat="server" />
        </asp:Panel>
        <div class="PortalFooter"><asp:Label ID="lblPoweredByStatement" runat="server" /></div>
    </form>
</body>
</html>
