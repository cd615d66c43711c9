<%@ Page Language="C#" Inherits="BridaNix.MRS.Modals.frmCreateDatabase" CodeBehind="frmCreateDatabase.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:GlobalizedLabel ID="txtNote" runat="server" />
    <div id="lblProcessingText" runat="server" style="display: none"><%= Processing %></div>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnYes" runat="server" ResourceIDGlobal="@Yes" />
    <ev:ButtonBarIcon ID="btnNo" runat="server" ResourceIDGlobal="@No" />
</asp:Content>
