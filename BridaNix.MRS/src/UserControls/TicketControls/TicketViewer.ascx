<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.TicketControls.TicketViewer" CodeBehind="TicketViewer.ascx.cs" %>
<asp:Literal ID="ltrlClientId" runat="server" />
<asp:Repeater ID="ViewRepeater" runat="server">
    <ItemTemplate><%# Eval("RenderedHtml") %></ItemTemplate>
</asp:Repeater>
<div id="NoResultsDiv" runat="server" class="NoItems"><%= BridaNix.Data.GlobalStrings.NoItemsInThisView %></div>
<asp:LinkButton ID="DeleteNoteLinkButton" runat="server" Style="display: none" OnCommand="DeleteNoteLinkButton_Command" />
