<%@ Page Language="C#" Inherits="BridaNix.MRS.Main.frmForgotPassword" CodeBehind="frmForgotPassword.cs" MasterPageFile="~/MasterPages/Horizon/CustomerEntry.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:BreadcrumbsPanel ID="BreadcrumbsPanel1" runat="server" />
    <table class="PortalColumns">
        <tr>
            <td class="PortalSide">
                <wp:ImportantLinks ID="ImportantLinks1" runat="server" />
                <wp:RecentNews ID="RecentNews1" runat="server" />
                <wp:LiveChatIndicator ID="LiveChatIndicator1" runat="server" />
            </td>
            <td class="PortalMain">
                <wp:TipTextPanel ID="TipTextPanel1" runat="server" />
                <h2><ev:GlobalizedLabel ID="GlobalizedLabel2" runat="server" ResourceIDPage="Title" /></h2>
                <p><asp:Label ID="InstructionsLabel" runat="server" /></p>
                <ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDPage="RegisteredEmail" />
                <evv:VTextBox ID="EmailBox" runat="server" />
                <div class="ButtonBar">
                    <ev:SimpleButton ID="SubmitIcon" runat="server" ResourceIDGlobal="ButtonBar_Send" OnClick="Submit_Click" />
                    <ev:SimpleButton ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" OnClick="Cancel_Click" />
                </div>
            </td>
        </tr>
    </table>
</asp:Content>
