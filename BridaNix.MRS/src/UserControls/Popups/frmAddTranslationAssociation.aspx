<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmAddTranslationAssociation" CodeBehind="frmAddTranslationAssociation.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <asp:UpdatePanel ID="UP1" runat="server">
        <ContentTemplate>
            <asp:DropDownList ID="cmboCategories" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmboCategories_SelectedIndexChanged" />
            <hc:HyperGrid ID="HyperGridResults" runat="server" OnRegenerateGrid="HyperGridResults_RegenerateGrid" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="OKImageButton" runat="server" ResourceIDGlobal="ButtonBar_OK" OnClick="OKImageButton_Click" />
            <ev:ButtonBarIcon ID="CancelTextImageButton" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup()" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
