<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.MapControl" CodeBehind="MapControl.ascx.cs" %>
<asp:Panel ID="MicrosoftCode" runat="server" />
<asp:Panel ID="GoogleCode" runat="server" />
