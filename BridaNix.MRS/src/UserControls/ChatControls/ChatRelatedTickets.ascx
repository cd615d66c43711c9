<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.ChatControls.ChatRelatedTickets" CodeBehind="ChatRelatedTickets.ascx.cs" %>
<asp:Literal ID="ltrlClientId" runat="server" />
<asp:UpdatePanel ID="UpdatePanel2" runat="server">
    <ContentTemplate>
        <asp:Label ID="Result" runat="server" />
        <asp:Panel ID="RelatedTicketsInterface" runat="server">
            <ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@TicketNumber" />
            <ev:HyperTextBox ID="txtTicketNumber" runat="server" />
            <ev:ButtonBarIcon ID="btnAttachTicket" runat="server" ResourceIDGlobal="ButtonBar_AttachTicket" OnClick="btnAttachTicket_Click" />
            <ev:ButtonBarIcon ID="btnAttachNewTicket" runat="server" ResourceIDGlobal="@NewTicket" ClientSideScriptOnClick="ChatRelatedTickets_NewTicket();" />
        </asp:Panel>
        <asp:Label ID="lblRelatedTickets" runat="server" />
        <asp:Label ID="lblScript" runat="server" />
        <asp:LinkButton ID="NewTicketLinkButton" runat="server" />
        <asp:LinkButton ID="FocusButton" runat="server" />
    </ContentTemplate>
</asp:UpdatePanel>
<script type="text/javascript">
    /* A new ticket attached to this chat (Tickets/frmTicket with attachChat) calls ChatRelatedTickets_Update on saving. */
    function ChatRelatedTickets_NewTicket() {
        window.open('<%= VR %>Tickets/frmTicket.aspx?ticketid=0&attachChat=<%= ChatId %>&popup=true', 'NewTicketFromChat<%= ChatId %>', 'width=850,height=600,resizable=yes,scrollbars=yes');
    }
    function ChatRelatedTickets_Update() {
        <%= Page.ClientScript.GetPostBackEventReference(NewTicketLinkButton, "") %>;
    }
    function PopTicketWindow(url, ticketID) {
        window.open(url + '&popup=true', 'replyTicket' + ticketID, 'width=850,height=600,resizable=yes,scrollbars=yes');
    }
    /* After a ticket is attached, its custom fields and the chat's are reconciled. */
    function ShowCustomFieldResolutionRadWindowTicket(ticketID) {
        ShowGenericRadWindow('<%= VR %>UserControls/Popups/frmCustomDataResolution.aspx?ticketid=' + ticketID + '&chatid=<%= ChatId %>', 400, 600, null);
    }
</script>
