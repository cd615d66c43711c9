<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmGridSetup" CodeBehind="frmGridSetup.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="HyperGrid1" runat="server" />
            <asp:LinkButton ID="lnkRefreshGrid" runat="server" Style="display: none" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnDefaults" runat="server" ResourceIDGlobal="@Default" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
    <ev:ButtonBarIcon ID="btnOK" runat="server" ResourceIDGlobal="ButtonBar_OK" />
</asp:Content>
