<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.PanelBarTemplates.AgentChats" CodeBehind="AgentChats.ascx.cs" %>
<ev:ScriptBlock ID="ScriptBlock1" runat="server" />
<telerik:RadTreeView ID="AgentChatsNav" runat="server" />
