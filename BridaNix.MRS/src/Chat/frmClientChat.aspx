<%@ Page Language="C#" Inherits="BridaNix.MRS.Chat.frmClientChat" CodeBehind="frmClientChat.aspx.cs" MasterPageFile="~/MasterPages/Horizon/LocalChat.Popup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <st:CommonScripts ID="Scripts1" runat="server" Visible="false" />
    <asp:Literal ID="GoogleTranslateSection" runat="server" />
    <div class="ChatAgent"><asp:Label ID="AvatarLiteral" runat="server" /> <asp:Label ID="lblAgentName" runat="server" /></div>
    <div id="ChatArea" runat="server" class="ChatArea"><asp:Label ID="lblChatContent" runat="server" /></div>
    <table>
        <tr id="Tr1" runat="server"><td><ev:GlobalizedLabel ID="lblIsTyping" runat="server" /></td></tr>
    </table>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <ev:TextToolbar ID="ChatToolBar" runat="server" />
            <ev:TextToolbarIcon ID="tbSound" runat="server" AutoImageUrl="Sound.png" AlternateText="" />
            <ev:TextToolbarIcon ID="tbFileSend" runat="server" AutoImageUrl="FileSend.png" AlternateText="" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:TextBox ID="txtReply" runat="server" TextMode="MultiLine" Rows="3" onkeypress="return EnterHandler(event, SendReply);" />
    <ev:SimpleButton ID="btnSendReply" runat="server" ResourceIDGlobal="@Send" ClientSideScriptOnClick="SendReply()" />
    <st:FlashSoundControl ID="flashSoundPlayer" runat="server" Width="1" Height="1" />
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <a href="javascript:PrintInNewWindow();"><asp:Literal ID="btnPrint" runat="server" /></a>
    <asp:LinkButton ID="btnClose" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="Scripts" runat="server">
    <script type="text/javascript">
        StartClientChat('<%= System.Web.HttpUtility.JavaScriptStringEncode(ChatNumber) %>', <%= PublicChatParticipantSlot %>, '<%= System.Web.HttpUtility.JavaScriptStringEncode(UrlToPostChat) %>', '<%= ChatSoundUrl %>');
    </script>
</asp:Content>
