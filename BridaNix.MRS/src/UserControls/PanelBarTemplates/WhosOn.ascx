<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.PanelBarTemplates.WhosOn" CodeBehind="WhosOn.ascx.cs" %>
<ev:ScriptBlock ID="ScriptBlock1" runat="server" />
<telerik:RadTreeView ID="WhosOnNav" runat="server" />
