<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.WhosOnControls.WhosOnInvitationSummary" CodeBehind="WhosOnInvitationSummary.ascx.cs" %>
<table class="PreviewTable">
    <tr><td><ev:GlobalizedLabel ID="lblTYPEChatStatus" runat="server" ResourceIDGlobal="@ChatStatus" /></td><td><asp:Label ID="lblChatStatus" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPEChatInvitesAccepted" runat="server" ResourceIDGlobal="@ChatInvitesAccepted" /></td><td><asp:Label ID="lblChatInvitesAccepted" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPEChatsForced" runat="server" ResourceIDGlobal="@ChatInvitesForced" /></td><td><asp:Label ID="lblChatInvitesForced" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPEChatInvitesRejected" runat="server" ResourceIDGlobal="@ChatInvitesRejected" /></td><td><asp:Label ID="lblChatInvitesRejected" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPEChatInvitesIgnored" runat="server" ResourceIDGlobal="@ChatInvitesIgnored" /></td><td><asp:Label ID="lblChatInvitesIgnored" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPEChatInvitesSent" runat="server" ResourceIDGlobal="@ChatInvitesSent" /></td><td><asp:Label ID="lblChatInvitesSent" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPELastChatDate" runat="server" ResourceIDGlobal="@LastChatDate" /></td><td><asp:Label ID="lblLastChatDate" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPEFirstChatDate" runat="server" ResourceIDGlobal="@FirstChatDate" /></td><td><asp:Label ID="lblFirstChatDate" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPEInvitationLastSent" runat="server" ResourceIDGlobal="@InviteLastSentDate" /></td><td><asp:Label ID="lblInviteLastSentDate" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPELastAgentToChat" runat="server" ResourceIDGlobal="@LastAgentChat" /></td><td><asp:Label ID="lblLastAgentToChat" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPELastGroupToChat" runat="server" ResourceIDGlobal="@LastGroupChat" /></td><td><asp:Label ID="lblLastGroupToChat" runat="server" /></td></tr>
    <tr><td><ev:GlobalizedLabel ID="lblTYPELastDepartmentToChat" runat="server" ResourceIDGlobal="@LastDepartmentChat" /></td><td><asp:Label ID="lblLastDepartmentToChat" runat="server" /></td></tr>
</table>
