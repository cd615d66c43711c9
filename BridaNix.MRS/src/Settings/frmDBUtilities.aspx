<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmDBUtilities" CodeBehind="frmDBUtilities.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="RefreshIcon" runat="server" ResourceIDGlobal="ButtonBar_Refresh" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <table>
        <tr id="CompactDatabaseButtonRow" runat="server"><td><asp:Button ID="CompactDatabaseButton2" runat="server" /></td></tr>
        <tr id="CompactDatabaseProgressRow" runat="server"><td><ev:ProgressBar ID="CompactDatabaseProgressBar" runat="server" /> <asp:Button ID="CompactDatabaseCancelButton2" runat="server" /></td></tr>
        <tr id="CompactDatabaseStatusTextRow" runat="server"><td><asp:Label ID="CompactDatabaseStatusText" runat="server" /></td></tr>
    </table>
</asp:Content>
