<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.PanelBarTemplates.NewsPanel" CodeBehind="UserNewsPanel.ascx.cs" %>
<ev:ScriptBlock ID="ScriptBlock1" runat="server" />
<telerik:RadTreeView ID="Nav" runat="server" />
