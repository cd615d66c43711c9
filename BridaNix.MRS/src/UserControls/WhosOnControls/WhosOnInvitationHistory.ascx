<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.WhosOnControls.WhosOnInvitationHistory" CodeBehind="WhosOnInvitationHistory.ascx.cs" %>
<hc:HyperGrid ID="HyperGrid1" runat="server" />
