<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.PanelBarTemplates.CannedReplyPanel" CodeBehind="CannedReplyPanel.ascx.cs" %>
<ev:ScriptBlock ID="ScriptBlock1" runat="server" />
<ev:MiniButtonBar ID="MBB2" runat="server" />
<telerik:RadTreeView ID="Nav2" runat="server" />
