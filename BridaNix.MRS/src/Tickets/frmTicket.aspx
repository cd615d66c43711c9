<%@ Page Language="C#" Inherits="BridaNix.MRS.Tickets.frmTicket" CodeBehind="frmTicket.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="uc" TagName="TicketReplyPanel" Src="~/UserControls/TicketControls/TicketReplyPanel.ascx" %>
<%@ Register TagPrefix="uc" TagName="TicketViewer" Src="~/UserControls/TicketControls/TicketViewer.ascx" %>
<%@ Register TagPrefix="uc" TagName="TicketRelatedChats" Src="~/UserControls/TicketControls/TicketRelatedChats.ascx" %>
<%@ Register TagPrefix="uc" TagName="CommentViewer" Src="~/UserControls/CommentViewer.ascx" %>
<%@ Register TagPrefix="uc" TagName="CustomFields" Src="~/UserControls/CustomFields.ascx" %>
<%@ Register TagPrefix="uc" TagName="KBSearch" Src="~/UserControls/KBSearch.ascx" %>
<%@ Register TagPrefix="uc" TagName="TicketSearch" Src="~/UserControls/TicketSearch.ascx" %>
<%@ Register TagPrefix="tc" Namespace="BridaNix.MRS.UserControls.TicketControls" Assembly="BridaNix.MRS" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <asp:UpdatePanel ID="UP1426" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="TakeOwnershipIcon" runat="server" ResourceIDGlobal="ButtonBar_TakeOwnership" OnClick="TakeOwnershipIcon_Click" />
            <ev:ButtonBarIcon ID="PurgeIcon" runat="server" ResourceIDGlobal="ButtonBar_Purge" />
            <ev:ButtonBarIcon ID="UndeleteIcon" runat="server" ResourceIDGlobal="ButtonBar_UnDelete" />
            <ev:ButtonBarIcon ID="ReplyIcon" runat="server" ResourceIDGlobal="ButtonBar_Reply" OnClick="ReplyIcon_Click" />
            <ev:ButtonBarIcon ID="ReplyAllIcon" runat="server" ResourceIDGlobal="ButtonBar_ReplyAll" />
            <telerik:RadMenu ID="SendMenu1" runat="server" OnItemClick="SendMenu_ItemClick">
                <Items>
                    <telerik:RadMenuItem ID="RadMenuItem1" runat="server" Text="Send" Value="2" />
                </Items>
            </telerik:RadMenu>
            <ev:ButtonBarIcon ID="RepliesIcon" runat="server" ResourceIDGlobal="ButtonBar_Responses" ClientSideScriptOnClick="ShowResponsesRadWindow();" />
            <ev:ButtonBarIcon ID="TransferIcon" runat="server" ResourceIDGlobal="ButtonBar_Transfer" ClientSideScriptOnClick="PopupTransfer();" />
            <ev:ButtonBarIcon ID="AddNoteIcon" runat="server" ResourceIDGlobal="ButtonBar_AddNote" ClientSideScriptOnClick="AddNote();" />
            <telerik:RadMenu ID="MarkMenu" runat="server" OnItemClick="MarkMenu_ItemClick">
                <Items>
                    <telerik:RadMenuItem ID="StatusMenuItem" runat="server" Text="Status" />
                    <telerik:RadMenuItem ID="PriorityMenuMainItem" runat="server" Text="Priority" />
                    <telerik:RadMenuItem ID="MarkMenuMainItem" runat="server" Text="Mark">
                        <Items>
                            <telerik:RadMenuItem ID="RadMenuItem13" runat="server" Text="Pin Ticket" Value="pinticket" />
                            <telerik:RadMenuItem ID="RadMenuItem14" runat="server" Text="Unpin Ticket" Value="unpinticket" />
                        </Items>
                    </telerik:RadMenuItem>
                </Items>
            </telerik:RadMenu>
            <ev:ButtonBarIcon ID="DeleteIcon" runat="server" ResourceIDGlobal="ButtonBar_Delete" />
            <ev:ButtonBarIcon ID="SpamIcon" runat="server" ResourceIDGlobal="ButtonBar_Spam" />
            <ev:ButtonBarIcon ID="btnGetAssistance" runat="server" ResourceIDGlobal="@GetAssistance" />
        </ContentTemplate>
        <Triggers>
            <asp:PostBackTrigger ControlID="ReplyIcon" />
            <asp:PostBackTrigger ControlID="ReplyAllIcon" />
            <asp:PostBackTrigger ControlID="SendMenu1" />
        </Triggers>
    </asp:UpdatePanel>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="AttachFilesWindow" runat="server" />
            <telerik:RadWindow ID="ResponsesWindow" runat="server" />
            <telerik:RadWindow ID="GenericWindow" runat="server" />
        </Windows>
    </telerik:RadWindowManager>
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server">
        <Tabs>
            <telerik:RadTab ID="tabCompose" runat="server" Text="Compose" PageViewID="PVCompose" />
            <telerik:RadTab ID="tabConversation" runat="server" Text="Conversation" PageViewID="PVConversation" />
            <telerik:RadTab ID="tabCustomData" runat="server" Text="Custom Fields" PageViewID="PVCustomData" />
            <telerik:RadTab ID="tabNotes" runat="server" Text="Notes" PageViewID="PVNotes" />
            <telerik:RadTab ID="tabDetails" runat="server" Text="Details" PageViewID="PVDetails" />
            <telerik:RadTab ID="tabChats" runat="server" Text="Related Items" PageViewID="PVChats" />
            <telerik:RadTab ID="tabSearchKB" runat="server" Text="Search KB" PageViewID="PVSearchKB" />
            <telerik:RadTab ID="tabSearchResolutions" runat="server" Text="Search Resolutions" PageViewID="PVSearchTickets" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="BrPH" runat="server">
    <ev:ButtonBarIcon ID="CloseIcon" runat="server" ResourceIDGlobal="ButtonBar_Close" />
    <ev:ButtonBarIcon ID="PrintIcon" runat="server" ResourceIDGlobal="ButtonBar_Print" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server">
        <telerik:RadPageView ID="PVCompose" runat="server">
            <uc:TicketReplyPanel ID="TicketReplyPanel1" runat="server" />
            <asp:TextBox ID="CannedRepliesUsed" runat="server" Style="display: none" />
            <asp:LinkButton ID="SendAfterTransferButton" runat="server" Style="display: none" />
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVConversation" runat="server">
            <asp:UpdatePanel ID="UpdatePanel4" runat="server">
                <ContentTemplate><uc:TicketViewer ID="TicketViewer1" runat="server" /></ContentTemplate>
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
        <telerik:RadPageView ID="PVNotes" runat="server">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <div id="divTicketNotes" runat="server"><uc:TicketViewer ID="TicketViewerNotes1" runat="server" /></div>
                    <div id="divSessionNotes" runat="server"><uc:CommentViewer ID="CommentViewerNotes1" runat="server" /></div>
                    <asp:LinkButton ID="NotesLinkButton" runat="server" Style="display: none" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVChats" runat="server">
            <uc:TicketRelatedChats ID="TicketRelatedChats1" runat="server" />
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVCustomData" runat="server">
            <asp:UpdatePanel ID="UpdatePanel5" runat="server">
                <ContentTemplate>
                    <uc:CustomFields ID="TicketCustomFields1" runat="server" />
                    <asp:LinkButton ID="TicketCustomDataLinkButton" runat="server" Style="display: none" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVSearchKB" runat="server">
            <asp:UpdatePanel ID="UpdatePanel6" runat="server">
                <ContentTemplate>
                    <uc:KBSearch ID="TicketKBSearch1" runat="server" />
                    <asp:LinkButton ID="TicketSearchKBLinkButton" runat="server" Style="display: none" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVSearchTickets" runat="server">
            <asp:UpdatePanel ID="UpdatePanel7" runat="server">
                <ContentTemplate>
                    <uc:TicketSearch ID="TicketSearch1" runat="server" />
                    <asp:LinkButton ID="TicketSearchResolutionsLinkButton" runat="server" Style="display: none" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
    <asp:HiddenField ID="hidLastTransfer" runat="server" />
    <asp:LinkButton ID="btnUpdateResult" runat="server" Style="display: none" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate><asp:LinkButton ID="FullRefreshLinkButton" runat="server" Style="display: none" /></ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="Scripts" runat="server">
    <script type="text/javascript">var AddEditNoteQS = '<%= AddEditNoteQS %>';</script>
</asp:Content>
