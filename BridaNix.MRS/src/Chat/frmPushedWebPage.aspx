<%@ Page Language="C#" Inherits="BridaNix.MRS.Chat.frmPushedWebPage" CodeBehind="frmPushedWebPage.aspx.cs" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title></title>
</head>
<body class="PushedWebPage">
    <form id="form1" runat="server">
        <asp:ScriptManager ID="scriptManager" runat="server" />
        <script type="text/javascript" src="<%= EvbeDex.Web.HttpHandlers.CommonJSHandler.GetCommonJSLink(this, "Specific/_jquery;;TabControlPanel") %>"></script>
        <div class="ButtonBar"><asp:LinkButton ID="btnClose" runat="server"><ev:GlobalizedLabel runat="server" ResourceIDGlobal="@Close" /></asp:LinkButton></div>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <ev:TabControlPanel ID="tabWPContainer" runat="server" />
            </ContentTemplate>
        </asp:UpdatePanel>
        <div class="PoweredBy"><asp:Label ID="lblFooterInfo" runat="server" /></div>
        <asp:Literal ID="InjectScript" runat="server" />
    </form>
</body>
</html>
