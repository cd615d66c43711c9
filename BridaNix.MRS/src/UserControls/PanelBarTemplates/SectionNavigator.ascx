<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.PanelBarTemplates.SectionNavigator" CodeBehind="SectionNavigator.ascx.cs" %>
<ev:ScriptBlock ID="ScriptBlock1" runat="server" />
<telerik:RadTreeView ID="Nav" runat="server" EnableViewState="false" />
