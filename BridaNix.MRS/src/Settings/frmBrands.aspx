<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmBrands" CodeBehind="frmBrands.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <asp:UpdatePanel ID="ButtonUpdatePanel" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="NewIcon" runat="server" ResourceIDGlobal="ButtonBar_New" Visible="false" />
            <ev:ButtonBarEditIcon ID="EditIcon" runat="server" HyperGridControl="BrandsGrid" />
            <ev:ButtonBarIcon ID="DeleteIcon" runat="server" ResourceIDGlobal="ButtonBar_Delete" Visible="false" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="GridContextMenu" runat="server" />
    <asp:UpdatePanel ID="MainUpdatePanel" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="BrandsGrid" runat="server" />
            <asp:LinkButton ID="RefreshLink" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
