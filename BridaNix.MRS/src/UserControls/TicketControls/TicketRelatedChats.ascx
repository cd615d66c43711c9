<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.TicketControls.TicketRelatedChats" CodeBehind="TicketRelatedChats.ascx.cs" %>
<asp:Literal ID="ltrlClientId" runat="server" />
<asp:UpdatePanel ID="UpdatePanel2" runat="server">
    <ContentTemplate>
        <asp:Label ID="Result" runat="server" EnableViewState="false" />
        <asp:Panel ID="RelatedChatsInterface" runat="server">
            <table id="tblRelatedItems" runat="server">
                <tr>
                    <td id="tdRelatedItems_Label" runat="server"><%= EvbeDex.Common.ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketRelatedChats_ChatOrTicketNumber") %></td>
                    <td><ev:HyperTextBox ID="txtChatNumber" runat="server" /> <ev:ButtonBarIcon ID="btnAttachChat" runat="server" ResourceIDGlobal="ButtonBar_Attach" OnClick="btnAttachChat_Click" /></td>
                </tr>
            </table>
        </asp:Panel>
        <asp:Panel ID="RelatedChatsInterfaceNOOWNER" runat="server" Visible="false">
            <ev:GlobalizedLabel ID="GlobalizedLabel1234" runat="server" ResourceIDGlobal="UserControls.TicketControls.TicketRelatedChats_OwnershipRequired" />
        </asp:Panel>
        <asp:Label ID="lblRelatedChats" runat="server" />
        <asp:Label ID="lblScript" runat="server" />
        <asp:LinkButton ID="RelatedChatsLinkButton" runat="server" Style="display: none" />
        <asp:LinkButton ID="FocusButton" runat="server" Style="display: none" />
        <asp:HiddenField ID="hdnSessionId" runat="server" />
    </ContentTemplate>
</asp:UpdatePanel>
