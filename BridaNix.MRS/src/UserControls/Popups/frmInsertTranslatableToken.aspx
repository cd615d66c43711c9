<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmInsertTranslatableToken" CodeBehind="frmInsertTranslatableToken.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="CloseIcon" runat="server" ResourceIDGlobal="ButtonBar_Close" ClientSideScriptOnClick="ClosePopup()" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:HyperGrid ID="HyperGrid1" runat="server" />
</asp:Content>
