<%@ Page Language="C#" Inherits="BridaNix.MRS.Chat.Channel.frmChatChannelPreview" CodeBehind="frmChatChannelPreview.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPreview.master" %>
<%@ Register TagPrefix="uc" TagName="AgentChatCommonScripts" Src="~/UserControls/ChatControls/AgentChatCommonScripts.ascx" %>
<%@ Register TagPrefix="uc" TagName="AgentChatInterface" Src="~/UserControls/ChatControls/AgentChatInterface.ascx" %>
<%@ Register TagPrefix="uc" TagName="AgentChatHistoryInterface" Src="~/UserControls/ChatControls/AgentChatHistoryInterface.ascx" %>
<%@ Register TagPrefix="uc" TagName="ChatChannelActiveAgentsGrid" Src="~/UserControls/ChatChannelControls/ChatChannelActiveAgentsGrid.ascx" %>
<asp:Content ContentPlaceHolderID="BrPH" runat="server">
    <uc:AgentChatCommonScripts runat="server" />
    <ev:ButtonBarIcon ID="btnTranscript" runat="server" ResourceIDGlobal="@Transcript" />
    <ev:ButtonBarIcon ID="btnRefresh" runat="server" ResourceIDGlobal="ButtonBar_Refresh" />
</asp:Content>
<asp:Content ContentPlaceHolderID="SPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel6" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <ev:GlobalizedLabel runat="server" ResourceIDGlobal="@From" />
            <telerik:RadDateTimePicker ID="RadStartDateTime" runat="server" />
            <ev:GlobalizedLabel runat="server" ResourceIDGlobal="@To" />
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
                    <telerik:RadTab ID="tabConversation" runat="server" Text="Conversation" />
                    <telerik:RadTab ID="tabHistory" runat="server" Text="History" />
                    <telerik:RadTab ID="tabActiveAgents" runat="server" Text="Active Agents" />
                </Tabs>
            </telerik:RadTabStrip>
            <asp:Timer ID="tmrChannelRefresher" runat="server" Interval="30000" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel7" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <telerik:RadMultiPage ID="MP1" runat="server">
                <telerik:RadPageView runat="server"><div id="ChatInterfaceArea"><uc:AgentChatInterface ID="ChatInterface1" runat="server" /></div></telerik:RadPageView>
                <telerik:RadPageView runat="server">
                    <asp:UpdatePanel ID="PUP" runat="server" UpdateMode="Conditional"><ContentTemplate><uc:AgentChatHistoryInterface ID="AgentChatHistoryInterface1" runat="server" /></ContentTemplate></asp:UpdatePanel>
                </telerik:RadPageView>
                <telerik:RadPageView runat="server">
                    <uc:ChatChannelActiveAgentsGrid ID="ActiveAgentsGrid1" runat="server" />
                </telerik:RadPageView>
            </telerik:RadMultiPage>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
