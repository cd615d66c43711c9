<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.WhosOnControls.WhosOnCustomVariables" CodeBehind="WhosOnCustomVariables.ascx.cs" %>
<hc:HyperGrid ID="HyperGrid1" runat="server" />
