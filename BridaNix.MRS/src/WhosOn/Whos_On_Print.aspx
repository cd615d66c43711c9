<%@ Page Language="C#" Inherits="BridaNix.MRS.WhosOn.frmWhosOnPrint" CodeBehind="Whos_On_Print.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="uc" TagName="WhosOnVisitor" Src="~/UserControls/WhosOnControls/WhosOnVisitor.ascx" %>
<%@ Register TagPrefix="uc" TagName="WhosOnPageHistory" Src="~/UserControls/WhosOnControls/WhosOnPageHistory.ascx" %>
<%@ Register TagPrefix="uc" TagName="WhosOnPageSummary" Src="~/UserControls/WhosOnControls/WhosOnPageSummary.ascx" %>
<%@ Register TagPrefix="uc" TagName="WhosOnInvitationHistory" Src="~/UserControls/WhosOnControls/WhosOnInvitationHistory.ascx" %>
<%@ Register TagPrefix="uc" TagName="WhosOnInvitationSummary" Src="~/UserControls/WhosOnControls/WhosOnInvitationSummary.ascx" %>
<%@ Register TagPrefix="uc" TagName="WhosOnCustomVariables" Src="~/UserControls/WhosOnControls/WhosOnCustomVariables.ascx" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate><asp:Timer ID="tmr1" runat="server" Interval="1000" Enabled="false" /></ContentTemplate>
    </asp:UpdatePanel>
    <table class="PreviewTable">
        <tr><td><ev:GlobalizedLabel ID="GlobalizedLabel4" runat="server" ResourceIDGlobal="@IPAddress" /></td><td><asp:Label ID="lblIPAddress" runat="server" /></td></tr>
        <tr><td><ev:GlobalizedLabel ID="GlobalizedLabel5" runat="server" ResourceIDGlobal="@Status" /></td><td><asp:Label ID="lblStatus" runat="server" /></td></tr>
    </table>
    <asp:MultiView ID="mvDataViews" runat="server">
        <asp:View ID="viewDataExists" runat="server">
            <h2><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@Visitor" /></h2>
            <uc:WhosOnVisitor ID="pgeVisitor" runat="server" />
            <h2><ev:GlobalizedLabel ID="GlobalizedLabel2" runat="server" ResourceIDGlobal="@PageHistory" /></h2>
            <uc:WhosOnPageHistory ID="pgePageHistory" runat="server" />
            <h2><ev:GlobalizedLabel ID="GlobalizedLabel3" runat="server" ResourceIDGlobal="@PageSummary" /></h2>
            <uc:WhosOnPageSummary ID="pgePageSummary" runat="server" />
            <h2><ev:GlobalizedLabel ID="GlobalizedLabel7" runat="server" ResourceIDGlobal="@InvitationHistory" /></h2>
            <uc:WhosOnInvitationHistory ID="pgeInvitationHistory" runat="server" />
            <h2><ev:GlobalizedLabel ID="GlobalizedLabel8" runat="server" ResourceIDGlobal="@InvitationSummary" /></h2>
            <uc:WhosOnInvitationSummary ID="pgeInvitationSummary" runat="server" />
            <h2><ev:GlobalizedLabel ID="GlobalizedLabel9" runat="server" ResourceIDGlobal="@CustomVariables" /></h2>
            <uc:WhosOnCustomVariables ID="pgeCustomVariables" runat="server" />
        </asp:View>
        <asp:View ID="viewNoData" runat="server">
            <ev:GlobalizedLabel ID="GlobalizedLabel6" runat="server" ResourceIDGlobal="@NoItems" />
        </asp:View>
    </asp:MultiView>
</asp:Content>
