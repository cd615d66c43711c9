<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.CustomFieldEditor" CodeBehind="CustomFieldEditor.ascx.cs" %>
<div id="NoResultsDiv" runat="server">
    <ev:GlobalizedLabel ID="NoCustomFieldsDefinedLiteral" runat="server" ResourceIDGlobal="UserControls.CustomFieldEditor_NoCustomFields" />
</div>
<hc:SettingsContainer ID="CustomFieldSettingsContainer" runat="server" />
