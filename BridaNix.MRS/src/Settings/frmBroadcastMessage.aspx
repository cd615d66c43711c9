<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmBroadcastMessage" CodeBehind="frmBroadcastMessage.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnSave" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:TextSetting ID="txtName" runat="server" LabelResourceID="@Name" />
                <hc:DropDownSetting ID="ddlRecipients" runat="server" LabelResourceID="@Recipients" AutoPostBack="true" />
                <hc:DropDownSetting ID="ddlBrand" runat="server" LabelResourceID="@Brand" AutoPostBack="true" Visible="false" />
                <hc:DropDownSetting ID="ddlFilter" runat="server" LabelResourceID="@Filter" Visible="false" />
            </hc:SettingsContainer>
            <hc:SettingsContainer ID="SettingsContainer2" runat="server">
                <hc:MultiLineTextSetting ID="txtMessage" runat="server" LabelResourceID="@Message" Rows="6" />
            </hc:SettingsContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
