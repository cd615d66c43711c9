<%@ Page Language="C#" Inherits="BridaNix.MRS.Services2.Default" CodeBehind="Default.aspx.cs" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title></title>
</head>
<body>
    <asp:Literal ID="txtDescription" runat="server" />
</body>
</html>
