<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmInsertResponse" CodeBehind="frmInsertResponse.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Label ID="InjectScript" runat="server" />
    <asp:DropDownList ID="FilterFor" runat="server" AutoPostBack="true" OnSelectedIndexChanged="FilterFor_SelectedIndexChanged" />
    <asp:DropDownList ID="FilterOn" runat="server" AutoPostBack="true" OnSelectedIndexChanged="FilterOn_SelectedIndexChanged" />
    <hc:HyperGrid ID="HyperGrid2" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="CloseIcon" runat="server" ResourceIDGlobal="ButtonBar_Close" ClientSideScriptOnClick="ClosePopup();" />
</asp:Content>
