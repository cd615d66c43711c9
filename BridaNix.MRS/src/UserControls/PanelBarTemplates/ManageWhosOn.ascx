<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.PanelBarTemplates.ManageWhosOn" CodeBehind="ManageWhosOn.ascx.cs" %>
<ev:ScriptBlock ID="ScriptBlock1" runat="server" />
<telerik:RadTreeView ID="ManageWhosOnNav" runat="server" />
