<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmEmailTemplates" CodeBehind="frmEmailTemplates.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarIcon ID="RefreshImageButton" runat="server" ResourceIDGlobal="ButtonBar_Refresh" OnClick="RefreshImageButton_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <hc:HyperGrid ID="HyperGrid1" runat="server" OnRegenerateGrid="HyperGrid1_RegenerateGrid" />
</asp:Content>
