<%@ Page Language="C#" Inherits="BridaNix.MRS.frmError" CodeBehind="frmError.cs" MasterPageFile="~/MasterPages/Horizon/Error.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <table class="ErrorTable">
        <tr><td><asp:Label ID="lblErrorMessage" runat="server" /></td></tr>
        <tr id="trJavaBack" runat="server"><td><a href="javascript:history.back()"><asp:Label ID="BackLabel1" runat="server" /></a></td></tr>
        <tr id="trNetBack" runat="server" visible="false"><td><asp:LinkButton ID="btnBack" runat="server" OnClick="btnBack_Click" /></td></tr>
    </table>
</asp:Content>
