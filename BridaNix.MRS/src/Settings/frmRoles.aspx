<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmRoles" CodeBehind="frmRoles.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="NewIcon" runat="server" ResourceIDGlobal="@New" NavigateURL="frmRole.aspx" />
    <ev:ButtonBarEditIcon ID="EditIcon" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarDeleteIcon ID="DeleteIcon" runat="server" HyperGridControl="HyperGrid1" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="HyperGrid1" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
