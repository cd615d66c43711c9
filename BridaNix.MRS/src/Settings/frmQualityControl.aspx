<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmQualityControl" CodeBehind="frmQualityControl.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveTextImageButton_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" NavigateURL="frmQualityControls.aspx" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <table class="SettingsContainer">
        <hc:DropDownSetting ID="ddlAgent" runat="server" LabelResourceID="@Agent" RequiresValue="true" />
        <hc:TextSetting ID="txtForwardTo" runat="server" LabelResourceID="@ForwardTo" RequiresValue="true" RequiresEmail="true" />
        <hc:NumberSetting ID="txtFrequency" runat="server" LabelResourceID="Frequency" RequiredMinValue="1" />
    </table>
</asp:Content>
