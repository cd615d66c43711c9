<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.ChatControls.ChatInterface" CodeBehind="ChatInterface.ascx.cs" %>
<st:CommonScripts ID="Scripts1" runat="server" Visible="false" />
<asp:Literal ID="GoogleTranslateSection" runat="server" />
<telerik:RadSpell ID="spellChecker" runat="server" />
<telerik:RadSpell ID="coSpellChecker" runat="server" />
<table id="tblCompletedChat" runat="server" class="CompletedChat">
    <tr id="trCompletedChatTranscript" runat="server">
        <td id="MainChatTranscriptArea" class="ChatTranscriptArea"><asp:Literal ID="lblCompletedChatContent2" runat="server" /></td>
        <td id="CoChatTranscriptArea" class="CoChatTranscriptArea"><asp:Literal ID="lblCompletedCoChatContent" runat="server" /></td>
    </tr>
</table>
<table id="tblActiveChat" runat="server" class="ActiveChat">
    <tr>
        <td id="MainChatInterface" runat="server">
            <div id="ChatArea" runat="server" class="ChatArea"><asp:Label ID="lblChatContent" runat="server" /></div>
            <div id="ChatStatus"></div>
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <ev:TextToolbar ID="ChatToolBar" runat="server" />
                    <ev:TextToolbarIcon ID="tbCannedReply" runat="server" AutoImageUrl="CannedReply.png" ResourceIDGlobalAlt="@CannedReplies" />
                    <ev:TextToolbarIcon ID="tbSpellCheck" runat="server" AutoImageUrl="SpellCheck.png" ResourceIDGlobalAlt="@SpellCheck" />
                    <ev:TextToolbarIcon ID="tbToggleHtml" runat="server" AutoImageUrl="Html.png" HasToggle="true" ResourceIDGlobalAlt="@SendAsHTMLToggle" />
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:TextBox ID="txtReply" runat="server" TextMode="MultiLine" Rows="3" onkeypress="return EnterHandler(event, function () { SendReply(false); });" />
            <ev:SimpleButton ID="btnSendReply" runat="server" ResourceIDGlobal="@Send" ClientSideScriptOnClick="SendReply(false)" />
        </td>
        <td id="CoChatInterface" runat="server">
            <div id="CoChatArea" runat="server" class="ChatArea"><asp:Label ID="lblCoChatContent" runat="server" /></div>
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate>
                    <ev:TextToolbar ID="CoChatToolBar" runat="server" />
                    <ev:TextToolbarIcon ID="tbCoSpellCheck" runat="server" AutoImageUrl="SpellCheck.png" ResourceIDGlobalAlt="@SpellCheck" />
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:TextBox ID="cotxtReply" runat="server" TextMode="MultiLine" Rows="3" onkeypress="return EnterHandler(event, SendCoReply);" />
            <ev:SimpleButton ID="cobtnSendReply" runat="server" ResourceIDGlobal="@Send" ClientSideScriptOnClick="SendCoReply()" />
        </td>
    </tr>
</table>
<telerik:RadWindowManager ID="RadWindowManager1" runat="server">
    <Windows>
        <telerik:RadWindow ID="ResponsesWindow" runat="server" />
    </Windows>
</telerik:RadWindowManager>
<asp:HiddenField ID="hdnVal" runat="server" />
<asp:HiddenField ID="hdnChatNumber" runat="server" />
<asp:HiddenField ID="hdnChatParticipantSlot" runat="server" />
<asp:HiddenField ID="hdnIsQueue" runat="server" />
<script type="text/javascript">
    /* The canned reply picker (frmInsertResponse) pastes its reply into the chat's reply box. */
    function DoPaste(text, responseId) {
        var box = ChatReplyBox(false);
        box.val(box.val() + text).focus();
    }
</script>
