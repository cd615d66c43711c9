<%@ Page Language="C#" Inherits="BridaNix.MRS.Alerts.frmNewAlert" CodeBehind="frmNewAlert.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="OkButton" runat="server" ResourceIDGlobal="ButtonBar_OK" />
    <ev:ButtonBarIcon ID="CancelButton" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup();" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="MainUpdatePanel" runat="server">
        <ContentTemplate>
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:TextSetting ID="NameTextSetting" runat="server" LabelResourceID="@Name" RequiresValue="true" />
                <hc:DropDownSetting ID="CategorySetting" runat="server" LabelResourceID="@EventCategory" AutoPostBack="true" />
                <hc:DropDownSetting ID="TypeSetting" runat="server" LabelResourceID="@EventType" />
                <hc:DropDownSetting ID="GroupSetting" runat="server" LabelResourceID="@EventGroup" />
            </hc:SettingsContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
