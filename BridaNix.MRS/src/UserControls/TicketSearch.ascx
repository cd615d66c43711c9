<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.TicketSearch" CodeBehind="TicketSearch.ascx.cs" %>
<asp:UpdatePanel ID="UpdatePanel2" runat="server">
    <ContentTemplate>
        <asp:Panel ID="KBInterface" runat="server" Visible="false">
            <ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@Search" />
            <ev:HyperTextBox ID="SearchBox" runat="server" />
            <ev:ButtonBarIcon ID="SearchKBIcon" runat="server" ResourceIDGlobal="ButtonBar_Search" OnClick="SearchKBButton_Click" />
        </asp:Panel>
        <asp:PlaceHolder ID="ResultsPlaceholder" runat="server" />
        <div id="NoResultsDiv" runat="server" class="NoItems"><asp:Label ID="KBSearchNoResults" runat="server" /></div>
    </ContentTemplate>
</asp:UpdatePanel>
