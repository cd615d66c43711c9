<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.WhosOnControls.WhosOnVisitor" CodeBehind="WhosOnVisitor.ascx.cs" %>
<table class="PreviewTable">
    <tr><td><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("@SessionStartTime") %></td><td><asp:Label ID="lblSessionStarted" runat="server" /></td></tr>
    <tr><td><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Idle") %></td><td><asp:Label ID="lblIdle" runat="server" /></td></tr>
    <tr><td><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Duration") %></td><td><asp:Label ID="lblDuration" runat="server" /></td></tr>
    <tr><td><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Username") %></td><td><asp:Label ID="lblUsername" runat="server" /></td></tr>
    <tr><td><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Email") %></td><td><asp:Label ID="lblEmail" runat="server" /></td></tr>
    <tr><td><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("@FullName") %></td><td><asp:Label ID="lblFullName" runat="server" /></td></tr>
    <tr><td><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Browser") %></td><td><asp:Label ID="lblBrowser" runat="server" /></td></tr>
    <tr><td><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("@OperatingSystem") %></td><td><asp:Label ID="lblOperatingSystem" runat="server" /></td></tr>
    <tr><td><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Language") %></td><td><asp:Label ID="lblLanguageLocale" runat="server" /></td></tr>
    <tr><td><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Country") %></td><td><asp:Label ID="lblCountry" runat="server" /></td></tr>
    <tr><td><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Region") %></td><td><asp:Label ID="lblRegion" runat="server" /></td></tr>
    <tr><td><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("@City") %></td><td><asp:Label ID="lblCity" runat="server" /></td></tr>
    <tr><td><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("@HostName") %></td><td><asp:Label ID="lblHostName" runat="server" /></td></tr>
    <tr><td><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("@HostRootName") %></td><td><asp:Label ID="lblHostDomain" runat="server" /></td></tr>
</table>
