<%@ Page Language="C#" Inherits="BridaNix.MRS.About.frmCheckUp" CodeBehind="frmCheckUp.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="RefreshIcon" runat="server" ResourceIDGlobal="ButtonBar_Refresh" OnClick="RefreshIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <st:DiagnosticControl ID="DiagnosticControl1" runat="server" />
</asp:Content>
