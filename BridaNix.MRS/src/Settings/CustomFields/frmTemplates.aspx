<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.CustomFields.frmTemplates" CodeBehind="frmTemplates.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="AddTemplateIcon" runat="server" ResourceIDGlobal="ButtonBar_New" />
    <ev:ButtonBarEditIcon ID="EditTemplateIcon" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarDeleteIcon ID="DeleteTemplateIcon" runat="server" HyperGridControl="HyperGrid1" OnClick="DeleteTemplateIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="HyperGrid1" runat="server" OnRegenerateGrid="HyperGrid1_RegenerateGrid" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
