<%@ Page Language="C#" Inherits="BridaNix.MRS.Tickets.frmTicketPreview" CodeBehind="frmTicketPreview.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPreview.master" %>
<%@ Register TagPrefix="uc" TagName="TicketViewer" Src="~/UserControls/TicketControls/TicketViewer.ascx" %>
<%@ Register TagPrefix="uc" TagName="TicketRelatedChats" Src="~/UserControls/TicketControls/TicketRelatedChats.ascx" %>
<%@ Register TagPrefix="uc" TagName="CustomFields" Src="~/UserControls/CustomFields.ascx" %>
<%@ Register TagPrefix="uc" TagName="KBSearch" Src="~/UserControls/KBSearch.ascx" %>
<%@ Register TagPrefix="uc" TagName="TicketSearch" Src="~/UserControls/TicketSearch.ascx" %>
<%@ Register TagPrefix="tc" Namespace="BridaNix.MRS.UserControls.TicketControls" Assembly="BridaNix.MRS" %>
<asp:Content ContentPlaceHolderID="BrPH" runat="server">
    <ev:ButtonBarIcon ID="TakeOwnershipIcon" runat="server" ResourceIDGlobal="ButtonBar_TakeOwnership" OnClick="TakeOwnershipIcon_Click" />
    <ev:ButtonBarIcon ID="ReplyIcon" runat="server" ResourceIDGlobal="ButtonBar_Reply" />
    <ev:ButtonBarIcon ID="ReplyAllIcon" runat="server" ResourceIDGlobal="ButtonBar_ReplyAll" />
    <ev:ButtonBarIcon ID="AddNoteIcon" runat="server" ResourceIDGlobal="ButtonBar_AddNote" ClientSideScriptOnClick="AddNote();" />
    <asp:UpdatePanel ID="UpdatePanel7" runat="server">
        <ContentTemplate><ev:ButtonBarIcon ID="btnGetAssistance" runat="server" ResourceIDGlobal="@GetAssistance" /></ContentTemplate>
    </asp:UpdatePanel>
    <ev:ButtonBarIcon ID="PrintIcon" runat="server" ResourceIDGlobal="ButtonBar_Print" />
    <ev:ButtonBarIcon ID="RefreshIcon" runat="server" ResourceIDGlobal="ButtonBar_Refresh" ClientSideScriptOnClick="FullPageUpdate();" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server">
        <Tabs>
            <telerik:RadTab ID="tabConversation" runat="server" Text="Conversation" PageViewID="PVConversation" />
            <telerik:RadTab ID="tabCustomData" runat="server" Text="Custom Fields" PageViewID="PVCustomData" />
            <telerik:RadTab ID="tabDetails" runat="server" Text="Details" PageViewID="PVDetails" />
            <telerik:RadTab ID="tabChats" runat="server" Text="Related Items" PageViewID="PVChats" />
            <telerik:RadTab ID="tabSearchKB" runat="server" Text="Search KB" PageViewID="PVSearchKB" />
            <telerik:RadTab ID="tabSearchResolutions" runat="server" Text="Search Resolutions" PageViewID="PVSearchTickets" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server">
        <telerik:RadPageView ID="PVConversation" runat="server">
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate>
                    <uc:TicketViewer ID="TicketViewer1" runat="server" />
                    <asp:LinkButton ID="NotesLinkButton" runat="server" Style="display: none" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVDetails" runat="server">
            <asp:UpdatePanel ID="UpdatePanel3" runat="server">
                <ContentTemplate>
                    <tc:TicketDetailsPanel ID="TicketDetailsPanel1" runat="server" />
                    <asp:LinkButton ID="TicketDetailsLinkButton" runat="server" Style="display: none" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVChats" runat="server">
            <asp:UpdatePanel ID="UpdatePanel8" runat="server">
                <ContentTemplate><uc:TicketRelatedChats ID="TicketRelatedChats1" runat="server" /></ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVCustomData" runat="server">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <uc:CustomFields ID="TicketCustomFields1" runat="server" />
                    <asp:LinkButton ID="TicketCustomDataLinkButton" runat="server" Style="display: none" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVSearchKB" runat="server">
            <asp:UpdatePanel ID="UpdatePanel4" runat="server">
                <ContentTemplate>
                    <uc:KBSearch ID="TicketKBSearch1" runat="server" />
                    <asp:LinkButton ID="TicketSearchKBLinkButton" runat="server" Style="display: none" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVSearchTickets" runat="server">
            <asp:UpdatePanel ID="UpdatePanel6" runat="server">
                <ContentTemplate>
                    <uc:TicketSearch ID="TicketSearch1" runat="server" />
                    <asp:LinkButton ID="TicketSearchResolutionsLinkButton" runat="server" Style="display: none" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
    <asp:UpdatePanel ID="UpdatePanel5" runat="server">
        <ContentTemplate><asp:LinkButton ID="FullRefreshLinkButton" runat="server" Style="display: none" /></ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="Scripts" runat="server">
    <script type="text/javascript">var AddEditNoteQS = 'commentType=ticket&ticketID=<%= TicketID %>';</script>
</asp:Content>
