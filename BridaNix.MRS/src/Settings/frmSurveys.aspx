<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmSurveys" CodeBehind="frmSurveys.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="NewIcon" runat="server" ResourceIDGlobal="ButtonBar_New" />
    <ev:ButtonBarEditIcon ID="EditIcon" runat="server" HyperGridControl="SurveysGrid" />
    <ev:ButtonBarDeleteIcon ID="DeleteIcon" runat="server" HyperGridControl="SurveysGrid" />
</asp:Content>
<asp:Content ContentPlaceHolderID="BrPH" runat="server">
    <ev:ButtonBarIcon ID="RefreshIcon" runat="server" ResourceIDGlobal="ButtonBar_Refresh" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="SurveysGridMenu" runat="server" />
    <hc:HyperGrid ID="SurveysGrid" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="NavPH" runat="server">
    <hc:HyperPager ID="SurveysPager" runat="server" HyperGridControl="SurveysGrid" />
</asp:Content>
