<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.PanelBarTemplates.KBPanel" CodeBehind="KBPanel.ascx.cs" %>
<ev:ScriptBlock ID="ScriptBlock1" runat="server" />
<ev:MiniButtonBar ID="MBB" runat="server" />
<telerik:RadTreeView ID="Nav" runat="server" />
