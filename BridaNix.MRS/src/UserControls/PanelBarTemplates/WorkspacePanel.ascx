<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.PanelBarTemplates.WorkspacePanel" CodeBehind="WorkspacePanel.ascx.cs" %>
<ev:ScriptBlock ID="ScriptBlock1" runat="server" />
<telerik:RadTreeView ID="WorkspaceNav" runat="server" />
