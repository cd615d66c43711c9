<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmSurveyBreakdown" CodeBehind="frmSurveyBreakdown.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="RefreshIcon" runat="server" ResourceIDGlobal="ButtonBar_Refresh" OnClick="RefreshIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <hc:HyperGrid ID="BreakdownGrid" runat="server" />
</asp:Content>
