<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.KBSearch" CodeBehind="KBSearch.ascx.cs" %>
<asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Conditional">
    <ContentTemplate>
        <asp:Panel ID="KBInterface" runat="server">
            <ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@SearchKB" />
            <ev:HyperTextBox ID="SearchBox" runat="server" />
            <ev:ButtonBarIcon ID="SearchKBIcon" runat="server" ResourceIDGlobal="ButtonBar_Search" OnClick="SearchKBButton_Click" />
            <asp:PlaceHolder ID="ResultsPlaceholder" runat="server" />
            <div id="NoResultsDiv" runat="server" class="NoItems"><asp:Label ID="KBSearchNoResults" runat="server" /></div>
        </asp:Panel>
    </ContentTemplate>
</asp:UpdatePanel>
