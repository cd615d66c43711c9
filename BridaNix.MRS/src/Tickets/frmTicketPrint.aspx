<%@ Page Language="C#" Inherits="BridaNix.MRS.Tickets.frmTicketPrint" CodeBehind="frmTicketPrint.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="uc" TagName="TicketViewer" Src="~/UserControls/TicketControls/TicketViewer.ascx" %>
<%@ Register TagPrefix="uc" TagName="CustomFields" Src="~/UserControls/CustomFields.ascx" %>
<%@ Register TagPrefix="tc" Namespace="BridaNix.MRS.UserControls.TicketControls" Assembly="BridaNix.MRS" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate><asp:Timer ID="tmr1" runat="server" Interval="5000" Enabled="false" /></ContentTemplate>
    </asp:UpdatePanel>
    <table>
        <tr><td><ev:GlobalizedLabel ID="GlobalizedLabel4" runat="server" ResourceIDGlobal="@TicketNumber" /></td><td><asp:Label ID="lblTicketNumber" runat="server" /></td></tr>
        <tr><td><ev:GlobalizedLabel ID="GlobalizedLabel5" runat="server" ResourceIDGlobal="@Email" /></td><td><asp:Label ID="lblEmail" runat="server" /></td></tr>
    </table>
    <asp:MultiView ID="mvDataViews" runat="server">
        <asp:View ID="viewDataExists" runat="server">
            <h2><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@Conversation" /></h2>
            <uc:TicketViewer ID="TicketViewer1" runat="server" />
            <h2><ev:GlobalizedLabel ID="GlobalizedLabel2" runat="server" ResourceIDGlobal="@Details" /></h2>
            <tc:TicketDetailsPanel ID="TicketDetailsPanel1" runat="server" />
            <h2><ev:GlobalizedLabel ID="GlobalizedLabel3" runat="server" ResourceIDGlobal="@CustomFields" /></h2>
            <uc:CustomFields ID="TicketCustomFields1" runat="server" />
        </asp:View>
        <asp:View ID="viewNoData" runat="server">
            <ev:GlobalizedLabel ID="GlobalizedLabel6" runat="server" ResourceIDGlobal="Tickets.frmTicketPrint_NoData" />
        </asp:View>
    </asp:MultiView>
</asp:Content>
