<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmEmailReport" CodeBehind="frmEmailReport.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<%@ Register TagPrefix="st" TagName="EmailReport" Src="~/UserControls/EmailReport.ascx" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SendEmailButton" runat="server" ResourceIDGlobal="ButtonBar_Send" OnClick="SendEmail_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup();" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:Label ID="InjectScript" runat="server" />
    <st:EmailReport ID="EmailForm" runat="server" />
</asp:Content>
