<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmSignatures" CodeBehind="frmSignatures.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <asp:UpdatePanel ID="ButtonUpdatePanel" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="NewIcon" runat="server" ResourceIDGlobal="ButtonBar_New" />
            <ev:ButtonBarEditIcon ID="EditIcon" runat="server" HyperGridControl="SignaturesGrid" />
            <ev:ButtonBarDeleteIcon ID="DeleteIcon" runat="server" HyperGridControl="SignaturesGrid" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="BrPH" runat="server">
    <asp:UpdatePanel ID="RightButtonUpdatePanel" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="RefreshIcon" runat="server" ResourceIDGlobal="ButtonBar_Refresh" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="MainUpdatePanel" runat="server">
        <ContentTemplate>
            <ev:HyperContextMenu ID="GridContextMenu" runat="server" />
            <hc:HyperGrid ID="SignaturesGrid" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
