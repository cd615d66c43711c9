<%@ Page Language="C#" Inherits="BridaNix.MRS.WhosOn.frmWhosOnDensityMap" CodeBehind="frmWhosOnDensityMap.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="uc" TagName="MapControl" Src="~/UserControls/MapControl.ascx" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnRefresh" runat="server" ResourceIDGlobal="ButtonBar_Refresh" ClientSideScriptOnClick="btnRefreshClick()" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <uc:MapControl ID="Map" runat="server" />
            <asp:HiddenField ID="HiddenField1" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <script type="text/javascript">var CanInviteChat = <%= CanInviteChat %>;</script>
</asp:Content>
