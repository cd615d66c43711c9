<%@ Page Language="C#" Inherits="BridaNix.MRS.Root" CodeBehind="Root.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Root.Master" %>
<asp:Content ContentPlaceHolderID="PH" runat="server">
    <st:FlashSoundControl ID="flashSoundPlayer" runat="server" Width="1" Height="1" />
</asp:Content>
<asp:Content ContentPlaceHolderID="Scripts" runat="server">
    <script type="text/javascript">var ShowLogoutWindow = <%= ShowLogoutWindow %>;</script>
</asp:Content>
