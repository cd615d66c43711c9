<%@ Page Language="C#" Inherits="BridaNix.MRS.Chat.Channel.frmChatChannel" CodeBehind="frmChatChannel.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="uc" TagName="AgentChatCommonScripts" Src="~/UserControls/ChatControls/AgentChatCommonScripts.ascx" %>
<%@ Register TagPrefix="uc" TagName="AgentChatInterface" Src="~/UserControls/ChatControls/AgentChatInterface.ascx" %>
<%@ Register TagPrefix="uc" TagName="AgentChatHistoryInterface" Src="~/UserControls/ChatControls/AgentChatHistoryInterface.ascx" %>
<%@ Register TagPrefix="uc" TagName="ChatChannelActiveAgentsGrid" Src="~/UserControls/ChatChannelControls/ChatChannelActiveAgentsGrid.ascx" %>
<%@ Register TagPrefix="uc" TagName="ChatChannelOnlineAgentsGrid" Src="~/UserControls/ChatChannelControls/ChatChannelOnlineAgentsGrid.ascx" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <uc:AgentChatCommonScripts ID="AgentChatCommonScripts1" runat="server" />
    <ev:ButtonBarIcon ID="btnLeave" runat="server" ResourceIDGlobal="@Leave" />
    <ev:ButtonBarIcon ID="btnTranscript" runat="server" ResourceIDGlobal="@Transcript" />
    <ev:ButtonBarIcon ID="btnSearch" runat="server" ResourceIDGlobal="ButtonBar_Search" ClientSideScriptOnClick="$('.SearchRow').toggle();" />
    <ev:ButtonBarIcon ID="btnInvite" runat="server" ResourceIDGlobal="@Invite" />
    <ev:ButtonBarIcon ID="btnRefresh" runat="server" ResourceIDGlobal="ButtonBar_Refresh" />
</asp:Content>
<asp:Content ContentPlaceHolderID="SPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel6" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <ev:GlobalizedLabel ID="lblSearch" runat="server" ResourceIDGlobal="@From" />
            <telerik:RadDateTimePicker ID="RadStartDateTime" runat="server" />
            <ev:GlobalizedLabel ID="GlobalizedLabel2" runat="server" ResourceIDGlobal="@To" />
            <telerik:RadDateTimePicker ID="RadEndDateTime" runat="server" />
            <ev:ButtonBarIcon ID="btnGo" runat="server" ResourceIDGlobal="ButtonBar_Search" />
            <ev:ButtonBarIcon ID="btnClear" runat="server" ResourceIDGlobal="ButtonBar_Clear" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel3" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <telerik:RadTabStrip ID="TabStrip" runat="server">
                <Tabs>
                    <telerik:RadTab ID="tabConversation" runat="server" Text="Conversation" PageViewID="PVConversation" />
                    <telerik:RadTab ID="tabHistory" runat="server" Text="History" PageViewID="PVHistory" />
                    <telerik:RadTab ID="tabActiveAgents" runat="server" Text="Active Agents" PageViewID="PVActiveAgents" />
                    <telerik:RadTab ID="tabOnlineAgents" runat="server" Text="Online Agents" PageViewID="PVOnlineAgents" />
                </Tabs>
            </telerik:RadTabStrip>
            <asp:Timer ID="tmrChannelRefresher" runat="server" Interval="30000" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows><telerik:RadWindow ID="GenericWindow" runat="server" /></Windows>
    </telerik:RadWindowManager>
    <asp:UpdatePanel ID="UpdatePanel7" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <telerik:RadMultiPage ID="MP1" runat="server">
                <telerik:RadPageView ID="PVConversation" runat="server"><div id="ChatInterfaceArea"><uc:AgentChatInterface ID="ChatInterface1" runat="server" /></div></telerik:RadPageView>
                <telerik:RadPageView ID="PVHistory" runat="server">
                    <asp:UpdatePanel ID="PUP" runat="server" UpdateMode="Conditional"><ContentTemplate><uc:AgentChatHistoryInterface ID="AgentChatHistoryInterface1" runat="server" /></ContentTemplate></asp:UpdatePanel>
                </telerik:RadPageView>
                <telerik:RadPageView ID="PVActiveAgents" runat="server">
                    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate><uc:ChatChannelActiveAgentsGrid ID="ActiveAgentsGrid1" runat="server" /></ContentTemplate></asp:UpdatePanel>
                </telerik:RadPageView>
                <telerik:RadPageView ID="PVOnlineAgents" runat="server">
                    <ev:HyperContextMenu ID="HG2ContextMenu" runat="server" />
                    <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate><uc:ChatChannelOnlineAgentsGrid ID="OnlineAgentsGrid1" runat="server" /></ContentTemplate></asp:UpdatePanel>
                </telerik:RadPageView>
            </telerik:RadMultiPage>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
