<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.ChatChannelControls.ChatChannelActiveAgentsGrid" CodeBehind="ChatChannelActiveAgentsGrid.ascx.cs" %>
<hc:HyperGrid ID="HyperGrid1" runat="server" />
