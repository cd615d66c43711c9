<%@ Page Language="C#" Inherits="BridaNix.MRS.Chat.frmChatTranscript" CodeBehind="frmChatTranscript.aspx.cs" MasterPageFile="~/MasterPages/Horizon/LocalChat.Popup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:TipTextPanel ID="TipText1" runat="server" />
    <div class="ChatTranscript"><asp:Literal ID="ChatTextLabel" runat="server" /></div>
    <p><a href="javascript:window.print();"><asp:Literal ID="PrintLiteral" runat="server" /></a></p>
</asp:Content>
