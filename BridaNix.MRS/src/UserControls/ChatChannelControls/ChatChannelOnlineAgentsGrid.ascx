<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.ChatChannelControls.ChatChannelOnlineAgentsGrid" CodeBehind="ChatChannelOnlineAgentsGrid.ascx.cs" %>
<hc:HyperGrid ID="HyperGrid1" runat="server" />
