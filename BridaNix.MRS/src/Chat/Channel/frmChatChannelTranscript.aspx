<%@ Page Language="C#" Inherits="BridaNix.MRS.Chat.Channel.frmChatChannelTranscript" CodeBehind="frmChatChannelTranscript.aspx.cs" %>
<form id="form1" runat="server"></form>
