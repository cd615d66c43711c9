<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmSurveyPreview" CodeBehind="frmSurveyPreview.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="evw" Namespace="EvbeDex.Web.WebControls" Assembly="EvbeDex.Web" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <evw:MenuBar ID="menuBarSurveyPreview" runat="server">
        <Items>
            <evw:MenuItem ID="btnEdit" runat="server" Text="Edit" ClientSideCommand="SurveyEdit()" />
            <evw:MenuItem ID="btnDelete" runat="server" Text="Delete" />
        </Items>
    </evw:MenuBar>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <ev:TiledItem ID="tiledDetails" runat="server" />
            <ev:TiledItem ID="tiledQuestions" runat="server" />
            <asp:LinkButton ID="FullRefreshLinkButton" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
