<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmManageLogs" CodeBehind="frmManageLogs.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="BridaNix.Data" %>
<%@ Import Namespace="BridaNix.MRS.HelperClasses" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <table class="hgTable">
        <thead><tr><th><%= GlobalStrings.Filename %></th><th><%= GlobalStrings.Size %></th><th><%= GlobalString("@DateModified") %></th></tr></thead>
        <tbody>
        <% DirectoryInfo logs = new DirectoryInfo(GlobalSettings.DynamicSiteInfo.LogDirectory);
           if (logs.Exists)
               foreach (FileInfo log in logs.GetFiles()) { %>
            <tr>
                <td><a href="frmManageLogsRead.aspx?filename=<%= HttpUtility.UrlEncode(log.Name) %>" target="_blank"><%= HttpUtility.HtmlEncode(log.Name) %></a></td>
                <td><%= log.Length.ToString("N0") %></td>
                <td><%= log.LastWriteTime %></td>
            </tr>
        <% } %>
        </tbody>
    </table>
</asp:Content>
