<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.PanelBarTemplates.ManageAgentChats" CodeBehind="ManageAgentChats.ascx.cs" %>
<ev:ScriptBlock ID="ScriptBlock1" runat="server" />
<telerik:RadTreeView ID="AgentChatsNav" runat="server" />
