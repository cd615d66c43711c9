<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.PanelBarTemplates.ManageInstantMessenger" CodeBehind="ManageInstantMessenger.ascx.cs" %>
<ev:ScriptBlock ID="ScriptBlock1" runat="server" />
<telerik:RadTreeView ID="ManageIMNav" runat="server" />
