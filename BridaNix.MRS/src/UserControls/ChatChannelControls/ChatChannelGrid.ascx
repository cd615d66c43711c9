<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.ChatChannelControls.ChatChannelGrid" CodeBehind="ChatChannelGrid.ascx.cs" %>
<hc:HyperGrid ID="HyperGrid1" runat="server" />
