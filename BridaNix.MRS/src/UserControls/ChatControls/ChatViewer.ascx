<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.ChatControls.ChatViewer" CodeBehind="ChatViewer.ascx.cs" %>
<asp:Literal ID="ltrlClientId" runat="server" />
<asp:Repeater ID="ViewRepeater" runat="server">
    <ItemTemplate><%# Eval("RenderedHtml") %></ItemTemplate>
</asp:Repeater>
<div id="NoResultsDiv" runat="server" class="NoItems"><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@NoItems" /></div>
<asp:LinkButton ID="DeleteNoteLinkButton" runat="server" OnCommand="DeleteNoteLinkButton_Command" />
