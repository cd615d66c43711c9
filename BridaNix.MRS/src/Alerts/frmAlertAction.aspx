<%@ Page Language="C#" Inherits="BridaNix.MRS.Alerts.frmAlertAction" CodeBehind="frmAlertAction.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnSave" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
        <hc:DropDownSetting ID="ddlAction" runat="server" LabelResourceID="@Action" AutoPostBack="true" />
        <hc:TextSetting ID="txtVariables" runat="server" LabelResourceID="@Variables" ReadOnly="true" Visible="false" />
    </hc:SettingsContainer>
    <asp:Table ID="ActionsTable" runat="server" />
    <ev:GlobalizedLabel ID="GlobalizedLabel8" runat="server" ResourceIDGlobal="@Frequency" />
    <asp:DropDownList ID="ddlFrequency" runat="server" />
</asp:Content>
