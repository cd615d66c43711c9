<%@ Page Language="C#" Inherits="BridaNix.MRS.Chat.frmAgentChat" CodeBehind="frmAgentChat.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="chat" Namespace="BridaNix.MRS.UserControls.ChatControls" Assembly="BridaNix.MRS" %>
<%@ Register TagPrefix="uc" TagName="ChatInterface" Src="~/UserControls/ChatControls/ChatInterface.ascx" %>
<%@ Register TagPrefix="uc" TagName="ChatViewer" Src="~/UserControls/ChatControls/ChatViewer.ascx" %>
<%@ Register TagPrefix="uc" TagName="ChatRelatedTickets" Src="~/UserControls/ChatControls/ChatRelatedTickets.ascx" %>
<%@ Register TagPrefix="uc" TagName="CustomFields" Src="~/UserControls/CustomFields.ascx" %>
<%@ Register TagPrefix="uc" TagName="KBSearch" Src="~/UserControls/KBSearch.ascx" %>
<%@ Register TagPrefix="uc" TagName="MapControl" Src="~/UserControls/MapControl.ascx" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate><ev:ButtonBarIcon ID="EndChatIcon" runat="server" ResourceIDGlobal="ButtonBar_EndChat" /></ContentTemplate></asp:UpdatePanel>
    <asp:UpdatePanel ID="UpdatePanel5" runat="server"><ContentTemplate><ev:ButtonBarIcon ID="TakeOwnershipIcon" runat="server" ResourceIDGlobal="ButtonBar_TakeOwnership" /></ContentTemplate></asp:UpdatePanel>
    <asp:UpdatePanel ID="UpdatePanel10" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="TransferIcon" runat="server" ResourceIDGlobal="ButtonBar_Transfer" />
            <ev:ButtonBarIcon ID="AddNoteIcon" runat="server" ResourceIDGlobal="ButtonBar_AddNote" ClientSideScriptOnClick="AddChatNote();" />
            <ev:ButtonBarIcon ID="PushPageIcon" runat="server" ResourceIDGlobal="@PushWebPage" ClientSideScriptOnClick="PushWebPage();" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="UpdatePanel9" runat="server"><ContentTemplate><ev:ButtonBarIcon ID="btnGetAssistance" runat="server" ResourceIDGlobal="@GetAssistance" /></ContentTemplate></asp:UpdatePanel>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows><telerik:RadWindow ID="GenericWindow" runat="server" /></Windows>
    </telerik:RadWindowManager>
    <ev:ButtonBarIcon ID="PrintIcon" runat="server" ResourceIDGlobal="ButtonBar_Print" ClientSideScriptOnClick="PrintInNewWindow();" />
    <asp:UpdatePanel ID="UpdatePanel11" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="CloseWindowIcon" runat="server" ResourceIDGlobal="ButtonBar_Close" />
            <ev:ButtonBarIcon ID="PostChatCloseIcon" runat="server" ResourceIDGlobal="ButtonBar_Close" Visible="false" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server">
        <Tabs>
            <telerik:RadTab ID="tabConversation" runat="server" Text="Conversation" PageViewID="PVConversation" />
            <telerik:RadTab ID="tabCustomData" runat="server" Text="Custom Fields" PageViewID="PVCustomData" />
            <telerik:RadTab ID="tabNotes" runat="server" Text="Notes" PageViewID="PVNotes" />
            <telerik:RadTab ID="tabDetails" runat="server" Text="Details" PageViewID="PVDetails" />
            <telerik:RadTab ID="tabTickets" runat="server" Text="Tickets" PageViewID="PVTickets" />
            <telerik:RadTab ID="tabSearchKB" runat="server" Text="Search KB" PageViewID="PVSearchKB" />
            <telerik:RadTab ID="tabMap" runat="server" Text="Map" PageViewID="PVMap" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server">
        <telerik:RadPageView ID="PVConversation" runat="server"><uc:ChatInterface ID="ChatInterface1" runat="server" /></telerik:RadPageView>
        <telerik:RadPageView ID="PVCustomData" runat="server">
            <asp:UpdatePanel ID="UpdatePanel6" runat="server"><ContentTemplate><uc:CustomFields ID="ChatCustomFields1" runat="server" /><asp:LinkButton ID="ChatCustomDataLinkButton" runat="server" /></ContentTemplate></asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVNotes" runat="server">
            <asp:UpdatePanel ID="UpdatePanel4" runat="server"><ContentTemplate><uc:ChatViewer ID="ChatViewerNotes1" runat="server" /><asp:LinkButton ID="NotesLinkButton" runat="server" /></ContentTemplate></asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVDetails" runat="server">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate><chat:ChatDetailsPanel ID="ChatDetailsPanel1" runat="server" /><asp:LinkButton ID="ChatDetailsLinkButton" runat="server" /></ContentTemplate></asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVTickets" runat="server"><uc:ChatRelatedTickets ID="ChatRelatedTickets1" runat="server" /></telerik:RadPageView>
        <telerik:RadPageView ID="PVSearchKB" runat="server">
            <asp:UpdatePanel ID="UpdatePanel7" runat="server"><ContentTemplate><uc:KBSearch ID="ChatKBSearch1" runat="server" /><asp:LinkButton ID="ChatSearchKBLinkButton" runat="server" /></ContentTemplate></asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVMap" runat="server">
            <asp:UpdatePanel ID="UpdatePanel8" runat="server"><ContentTemplate><uc:MapControl ID="Map" runat="server" /><asp:LinkButton ID="MapLinkButton" runat="server" /></ContentTemplate></asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
    <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate><asp:LinkButton ID="FullRefreshLinkButton" runat="server" /></ContentTemplate></asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="Scripts" runat="server">
    <script type="text/javascript">
        var TransferQS = '<%= TransferQS %>';
        var LoadedDetails = false, LoadedSearchKB = false, LoadedCustomData = false, LoadedMap = false;
        function AddChatNote() {
            ShowGenericRadWindow('<%= VR %>UserControls/Popups/frmComment.aspx?commenttype=chat&chatId=<%= ChatId %>', 300, 500, function () { <%= Page.ClientScript.GetPostBackEventReference(NotesLinkButton, "") %>; });
        }
        function ShowEditCommentRadWindow(commentID) {
            ShowGenericRadWindow('<%= VR %>UserControls/Popups/frmComment.aspx?commenttype=chat&chatId=<%= ChatId %>&commentId=' + commentID, 300, 500, function () { <%= Page.ClientScript.GetPostBackEventReference(NotesLinkButton, "") %>; });
        }
        function ChatRelatedTickets_CallFullPageUpdate() {
            <%= Page.ClientScript.GetPostBackEventReference(FullRefreshLinkButton, "") %>;
        }
        /* The details, knowledge-base and custom field tabs load their data when first shown. */
        $(function () {
            if ($('#<%= PVDetails.ClientID %>').is(':visible') && !LoadedDetails) <%= Page.ClientScript.GetPostBackEventReference(ChatDetailsLinkButton, "") %>;
            else if ($('#<%= PVSearchKB.ClientID %>').is(':visible') && !LoadedSearchKB) <%= Page.ClientScript.GetPostBackEventReference(ChatSearchKBLinkButton, "") %>;
            else if ($('#<%= PVCustomData.ClientID %>').is(':visible') && !LoadedCustomData) <%= Page.ClientScript.GetPostBackEventReference(ChatCustomDataLinkButton, "") %>;
        });
    </script>
</asp:Content>
