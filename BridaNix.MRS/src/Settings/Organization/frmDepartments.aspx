<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.Organization.frmDepartments" CodeBehind="frmDepartments.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="AddDepartmentIcon" runat="server" ResourceIDGlobal="ButtonBar_New" NavigateURL="frmDepartment.aspx" />
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarIcon ID="btnDelete" runat="server" ResourceIDGlobal="ButtonBar_Delete" OnClick="btnDelete_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="HyperGrid1" runat="server" OnRegenerateGrid="HyperGrid1_RegenerateGrid" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
