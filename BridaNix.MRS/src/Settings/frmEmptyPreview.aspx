<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmEmptyPreview" CodeBehind="frmEmptyPreview.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPreview.master" AutoEventWireup="false" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@NoItemSelected" />
</asp:Content>
