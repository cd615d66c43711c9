<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.TicketControls.TicketReplyPanel" CodeBehind="TicketReplyPanel.ascx.cs" %>
<asp:UpdatePanel ID="UpdatePanel5" runat="server">
    <ContentTemplate>
        <table class="ReplyHeader">
            <tr>
                <td><asp:Label ID="lblCustomerEmail" runat="server" /></td>
                <td><asp:TextBox ID="EmailAddress" runat="server" /></td>
            </tr>
            <tr id="trCcAddresses" runat="server">
                <td><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@CC" /></td>
                <td><asp:TextBox ID="txtCC" runat="server" /> <ev:GlobalizedLabel ID="GlobalizedLabel4" runat="server" ResourceIDGlobal="@Bcc" /> <asp:TextBox ID="txtBcc" runat="server" /></td>
            </tr>
            <tr>
                <td><ev:GlobalizedLabel ID="GlobalizedLabel2" runat="server" ResourceIDGlobal="@Subject" /></td>
                <td><asp:TextBox ID="txtSubject" runat="server" /></td>
            </tr>
            <tr id="trAssignmentSelection" runat="server">
                <td><ev:GlobalizedLabel ID="GlobalizedLabel3" runat="server" ResourceIDGlobal="@Assign" /></td>
                <td>
                    <asp:UpdatePanel ID="UP1" runat="server">
                        <ContentTemplate>
                            <asp:DropDownList ID="TransferToList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="TransferToList_SelectedIndexChanged" />
                            <asp:DropDownList ID="TransferToAgentList" runat="server" />
                            <asp:CheckBox ID="chkIncomingTicket" runat="server" Visible="false" AutoPostBack="true" OnCheckedChanged="chkIncomingTicket_CheckedChanged" />
                        </ContentTemplate>
                    </asp:UpdatePanel>
                </td>
            </tr>
            <tr>
                <td><ev:GlobalizedLabel ID="AttachmentsLabel" runat="server" ResourceIDGlobal="@Attachments" /></td>
                <td><asp:FileUpload ID="FileUpload1" runat="server" /> <ev:ButtonBarIcon ID="UploadButton" runat="server" ResourceIDGlobal="ButtonBar_Upload" OnClick="UploadButton_Click" /></td>
            </tr>
            <tr id="trAttachmentsArea" runat="server" style="display: none">
                <td></td>
                <td>
                    <asp:Repeater ID="rpAttachments" runat="server">
                        <ItemTemplate><%# Eval("Separator") %><%# Eval("Text") %> <asp:LinkButton ID="RemoveLink" runat="server" CommandArgument='<%# Eval("Text") %>' Text='<%# Eval("RemoveText") %>' /></ItemTemplate>
                    </asp:Repeater>
                    <asp:ListBox ID="lstUploaded" runat="server" Style="display: none" />
                </td>
            </tr>
        </table>
    </ContentTemplate>
    <Triggers>
        <asp:PostBackTrigger ControlID="UploadButton" />
    </Triggers>
</asp:UpdatePanel>
<asp:UpdatePanel ID="PlainTextUpdatePanel" runat="server">
    <ContentTemplate>
        <asp:TextBox ID="txtBodyPlain" runat="server" TextMode="MultiLine" Rows="15" Width="100%" />
    </ContentTemplate>
</asp:UpdatePanel>
<telerik:RadEditor ID="RadText" runat="server" />
