<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmTransferTicket" CodeBehind="frmTransferTicket.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Label ID="InjectScript" runat="server" />
    <asp:UpdatePanel ID="UpdatePanelTarget" runat="server">
        <ContentTemplate>
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:DropDownSetting ID="ddlTransferToGroup" runat="server" LabelResourceID="UserControls.Popups.frmTransferTicket_NewGroup" />
                <hc:DropDownSetting ID="ddlTransferToAgent" runat="server" LabelResourceID="UserControls.Popups.frmTransferTicket_NewAgent" />
                <hc:DropDownCheckBoxSetting ID="txtNewStatus" runat="server" LabelResourceID="UserControls.Popups.frmTransferTicket_NewStatus" CheckBoxResourceID="@EventInput_PinnedToAgent" />
                <hc:MultiLineTextSetting ID="txtTransferNote" runat="server" LabelResourceID="@Note" />
            </hc:SettingsContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="CancelButton" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup('cancel');" />
    <ev:ButtonBarIcon ID="SaveButton" runat="server" ResourceIDGlobal="ButtonBar_Transfer" OnClick="SaveButton_Click" />
</asp:Content>
