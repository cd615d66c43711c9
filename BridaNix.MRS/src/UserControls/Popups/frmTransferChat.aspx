<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmTransferChat" CodeBehind="frmTransferChat.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Label ID="InjectScript" runat="server" />
    <asp:UpdatePanel ID="UpdatePanelTarget" runat="server">
        <ContentTemplate>
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:DropDownSetting ID="ddlTransferToGroup" runat="server" LabelResourceID="NewGroup" />
                <hc:DropDownSetting ID="ddlTransferToAgent" runat="server" LabelResourceID="NewAgent" />
            </hc:SettingsContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
    <hc:SettingsContainer ID="SettingsContainer3" runat="server">
        <hc:MultiLineTextSetting ID="txtTransferNote" runat="server" LabelResourceID="@Note" />
    </hc:SettingsContainer>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveButton" runat="server" ResourceIDGlobal="ButtonBar_Transfer" OnClick="SaveButton_Click" />
    <ev:ButtonBarIcon ID="CancelButton" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup();" />
</asp:Content>
