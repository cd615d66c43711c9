<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.CommentViewer" CodeBehind="CommentViewer.ascx.cs" %>
<asp:Literal ID="ltrlClientId" runat="server" />
<asp:Repeater ID="ViewRepeater1" runat="server">
    <ItemTemplate><%# Eval("RenderedHtml") %></ItemTemplate>
</asp:Repeater>
<div id="NoResultsDiv" runat="server" class="NoItems"><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@NoItemsInThisView" /></div>
<asp:LinkButton ID="DeleteNoteLinkButton" runat="server" Style="display: none" OnCommand="DeleteNoteLinkButton_Command" />
