<%@ Page Language="C#" Inherits="BridaNix.MRS.Reports.frmPrintPreview" CodeBehind="frmPrintPreview.aspx.cs" %>
<!DOCTYPE html>
<html>
<head id="head1" runat="server">
    <title></title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="scriptManager" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:Literal ID="litReport" runat="server" />
                <asp:Timer ID="tmr1" runat="server" Enabled="false" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
