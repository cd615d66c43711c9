<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmAgentStatus" CodeBehind="frmAgentStatus.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="HyperGrid1" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <ev:GlobalizedCheckbox ID="chkDoNotShow" runat="server" ResourceIDGlobal="@NoShowAgain" />
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnOK" runat="server" ResourceIDGlobal="ButtonBar_OK" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup();" />
</asp:Content>
