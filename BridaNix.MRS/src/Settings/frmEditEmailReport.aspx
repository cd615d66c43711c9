<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmEditEmailReport" CodeBehind="frmEditEmailReport.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="st" TagName="EmailReport" Src="~/UserControls/EmailReport.ascx" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveIcon_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" OnClick="CancelIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="UP1" runat="server">
        <ContentTemplate>
            <st:EmailReport ID="EmailForm" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
