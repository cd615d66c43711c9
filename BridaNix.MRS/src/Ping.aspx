<%@ Page Language="C#" Inherits="BridaNix.MRS.Ping" CodeBehind="Ping.aspx.cs" EnableViewState="false" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>Ping</title></head>
<body>
    <form id="Form1" runat="server"><%= Info %></form>
</body>
</html>
