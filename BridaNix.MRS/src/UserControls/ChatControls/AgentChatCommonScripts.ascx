<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.ChatControls.AgentChatCommonScripts" CodeBehind="AgentChatCommonScripts.ascx.cs" %>
<script type="text/javascript">
    /* The channel pages call these after their history search and in preview mode. */
    document.AdditionalResizeEvent = function () { };
    function ScrollHistoryToBottom() {
        var history = $('.HistoryArea');
        if (history.length > 0)
            history.scrollTop(history[0].scrollHeight);
    }
    /* The online agents grid invites the agent of a row into the channel. */
    function ShowInviteWindow(channelID, userID) {
        GenericPopup('<%= EvbeDex.Web.WebPath.VirtualAppPath %>Modals/frmInviteAgentChat.aspx?mode=public&channelId=' + channelID + '&puid=' + userID, 'invitechat', 'width=600,height=500,resizable=yes,scrollbars=yes');
    }
</script>
