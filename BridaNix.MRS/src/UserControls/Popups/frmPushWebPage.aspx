<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmPushWebPage" CodeBehind="frmPushWebPage.ascx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Literal ID="InjectScript" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <hc:SettingsContainer runat="server">
                <hc:TextSetting ID="txtUrl" runat="server" LabelResourceID="@URL" />
            </hc:SettingsContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="btnSend" runat="server" ResourceIDGlobal="ButtonBar_Send" />
            <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
