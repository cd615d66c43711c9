<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.PanelBarTemplates.EventsPanel" CodeBehind="EventsPanel.ascx.cs" %>
<ev:ScriptBlock ID="ScriptBlock1" runat="server" />
<ev:MiniButtonBar ID="MBB" runat="server" />
<telerik:RadTreeView ID="EventsTV" runat="server" />
