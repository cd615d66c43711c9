<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmSurveyViewer" CodeBehind="frmSurveyViewer.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="BackIcon" runat="server" ResourceIDGlobal="ButtonBar_Back" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="SurveyGrid" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="SurveyGrid" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
