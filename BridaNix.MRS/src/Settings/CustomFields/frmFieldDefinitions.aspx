<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.CustomFields.frmFieldDefinitions" CodeBehind="frmFieldDefinitions.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <asp:UpdatePanel ID="ButtonUpdatePanel" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="AddFieldIcon" runat="server" ResourceIDGlobal="ButtonBar_New" />
            <ev:ButtonBarEditIcon ID="EditFieldIcon" runat="server" HyperGridControl="TicketAndChatHyperGrid" />
            <ev:ButtonBarDeleteIcon ID="DeleteFieldIcon" runat="server" HyperGridControl="TicketAndChatHyperGrid" OnClick="DeleteFieldIcon_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <asp:UpdatePanel ID="TicketAndChatUpdatePanel" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="TicketAndChatHyperGrid" runat="server" OnRegenerateGrid="TicketAndChatHyperGrid_RegenerateGrid" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
