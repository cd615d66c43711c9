<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.ChatControls.AgentChatInterface" CodeBehind="AgentChatInterface.ascx.cs" %>
<st:CommonScripts ID="Scripts1" runat="server" Visible="false" />
<st:FlashSoundControl ID="flashSoundPlayer" runat="server" Width="1" Height="1" />
<telerik:RadSpell ID="spellChecker" runat="server" />
<table id="tblActiveChat" runat="server" visible="false" class="ActiveChat">
    <tr>
        <td id="MainChatInterface" runat="server">
            <div id="ChatArea" runat="server" class="ChatArea"><asp:Label ID="lblChatContent" runat="server" /></div>
            <div id="ToolBarArea">
                <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                    <ContentTemplate>
                        <ev:TextToolbar ID="ChatToolBar" runat="server" />
                        <ev:TextToolbarIcon ID="tbSpellCheck" runat="server" AutoImageUrl="SpellCheck.png" ResourceIDGlobalAlt="@SpellCheck" />
                    </ContentTemplate>
                </asp:UpdatePanel>
            </div>
            <div id="ComposeArea">
                <asp:TextBox ID="txtReply" runat="server" TextMode="MultiLine" Rows="3" onkeypress="return EnterHandler(event, function () { SendReply(false); });" />
                <ev:SimpleButton ID="btnSendReply" runat="server" ResourceIDGlobal="@Send" ClientSideScriptOnClick="SendReply(false)" />
            </div>
        </td>
    </tr>
</table>
<script type="text/javascript">
    AgentChatChannelID = <%= ChatChannelID %>;
</script>
