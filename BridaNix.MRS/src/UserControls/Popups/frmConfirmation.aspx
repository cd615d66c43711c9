<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmConfirmation" CodeBehind="frmConfirmation.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <p><asp:Label ID="lblConfirmation" runat="server" /></p>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnOK" runat="server" ResourceIDGlobal="ButtonBar_OK" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
