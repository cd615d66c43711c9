<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.WhosOnControls.WhosOnPageHistory" CodeBehind="WhosOnPageHistory.ascx.cs" %>
<hc:HyperGrid ID="HyperGrid1" runat="server" />
