<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.PanelBarTemplates.ManagePanel" CodeBehind="ManagePanel.ascx.cs" %>
<ev:ScriptBlock ID="ScriptBlock1" runat="server" />
<telerik:RadTreeView ID="ManageNav" runat="server" />
