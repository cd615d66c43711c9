<%@ Page Language="C#" Inherits="BridaNix.MRS.Chat.frmClientPostChat" CodeBehind="frmClientPostChat.aspx.cs" MasterPageFile="~/MasterPages/Horizon/LocalChat.Popup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:TipTextPanel ID="TipText1" runat="server" />
    <p><asp:Literal ID="PostChatText" runat="server" /></p>
    <p><asp:HyperLink ID="lnkViewTranscript" runat="server" /></p>
    <p><asp:HyperLink ID="lnkSendTranscript" runat="server" /></p>
    <p><asp:HyperLink ID="lnkSurvey" runat="server" /></p>
</asp:Content>
