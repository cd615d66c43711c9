<%@ Page Language="C#" EnableViewState="false" %>
<%-- Shown while the database is being upgraded (Global and frmDBSettings send requests here with the
     page they were for in "dest"); it reloads that page every few seconds, and Global keeps sending
     it back here until the upgrade is done. Only a path of this site is followed. --%>
<script runat="server">
    protected string Destination
    {
        get
        {
            string dest = Request.QueryString["dest"] ?? "";
            if (!dest.StartsWith("/") || dest.StartsWith("//"))
                dest = ResolveUrl("~/" + dest.TrimStart('/', '\\'));
            return HttpUtility.HtmlAttributeEncode(dest);
        }
    }
</script>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="refresh" content="5;url=<%= Destination %>" />
    <title><%= BridaNix.Data.GlobalStrings.Processing %></title>
</head>
<body>
    <p><%= BridaNix.Data.GlobalStrings.Processing %></p>
</body>
</html>
