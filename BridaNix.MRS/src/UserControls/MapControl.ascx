<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.MapControl" CodeBehind="MapControl.ascx.cs" %>
<asp:Panel ID="GoogleCode" runat="server">
    <script type="text/javascript" src="<%= GetMapSourceUrl() %>"></script>
    <script type="text/javascript">function STLoadMap() { <%= LoadMapTextG %> }</script>
</asp:Panel>
<asp:Panel ID="MicrosoftCode" runat="server">
    <script type="text/javascript" src="<%= GetMapSourceUrl() %>"></script>
    <script type="text/javascript">function STLoadMap() { <%= LoadMapTextVE %> }</script>
</asp:Panel>
<script type="text/javascript">var MapInviteText = '<%= EvbeDex.Common.TextHelper.EscapeString(ChatInviteText) %>';</script>
<div id="mapCanvas" style="width: 100%; height: 400px"></div>
