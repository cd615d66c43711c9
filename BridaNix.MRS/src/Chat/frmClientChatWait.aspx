<%@ Page Language="C#" Inherits="BridaNix.MRS.Chat.frmClientChatWait" CodeBehind="frmClientChatWait.aspx.cs" MasterPageFile="~/MasterPages/Horizon/LocalChat.Popup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:TipTextPanel ID="TipText1" runat="server" />
    <p><asp:Label ID="lblMessage" runat="server" /></p>
</asp:Content>
