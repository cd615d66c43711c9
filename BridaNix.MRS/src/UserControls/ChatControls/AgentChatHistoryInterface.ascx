<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.ChatControls.AgentChatHistoryInterface" CodeBehind="AgentChatHistoryInterface.ascx.cs" %>
<div id="DivHistoryItems" runat="server" class="ChatArea HistoryArea">
    <table id="tblCompletedChat" runat="server" class="CompletedChat">
        <tr id="trCompletedChatTranscript" runat="server"><td><asp:Literal ID="lblCompletedChatContent2" runat="server" /></td></tr>
    </table>
</div>
<div id="DivHistoryNoItems" runat="server" class="NoItems"><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@NoItems" /></div>
