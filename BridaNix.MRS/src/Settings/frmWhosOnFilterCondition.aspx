<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmWhosOnFilterCondition" CodeBehind="frmWhosOnFilterCondition.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnAdd" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:DropDownSetting ID="ddWhosOnField" runat="server" LabelResourceID="@Field" AutoPostBack="true" />
                <hc:DropDownSetting ID="ddWhosOnOperator" runat="server" LabelResourceID="@Operator" />
                <hc:TextSetting ID="txtTextValue" runat="server" LabelResourceID="@Value" />
                <hc:TimeFrameSetting ID="tfTimeValue" runat="server" LabelResourceID="@Value" />
                <ev:DateTimeSetting ID="dtDateValue" runat="server" LabelResourceID="@Value" Mode="DateTime" />
            </hc:SettingsContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
