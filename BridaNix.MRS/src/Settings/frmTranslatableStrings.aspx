<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmTranslatableStrings" CodeBehind="frmTranslatableStrings.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="NewIcon" runat="server" ResourceIDGlobal="ButtonBar_New" OnClick="NewIcon_Click" />
    <ev:ButtonBarEditIcon ID="EditIcon" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarDeleteIcon ID="DeleteIcon" runat="server" HyperGridControl="HyperGrid1" OnClick="DeleteIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:HyperGrid ID="HyperGrid1" runat="server" OnRegenerateGrid="HyperGrid1_RegenerateGrid" />
            <asp:LinkButton ID="RefreshHiddenField" runat="server" OnClick="RefreshHiddenField_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="NavPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <hc:HyperPager ID="HyperPager1" runat="server" HyperGridControl="HyperGrid1" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
