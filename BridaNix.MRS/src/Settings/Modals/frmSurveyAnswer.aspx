<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.Modals.frmSurveyAnswer" CodeBehind="frmSurveyAnswer.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="BackIcon" runat="server" ResourceIDGlobal="ButtonBar_Close" ClientSideScriptOnClick="ClosePopup()" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <h3><asp:Literal ID="headingQuestion" runat="server" /></h3>
    <p><asp:Literal ID="litQuestionText" runat="server" /></p>
    <table>
        <tr><td><asp:Literal ID="lblAnswer" runat="server" /></td><td><asp:Literal ID="litAnswerVal" runat="server" /></td></tr>
        <tr><td><asp:Literal ID="lblScore" runat="server" /></td><td><asp:Literal ID="litScoreVal" runat="server" /></td></tr>
        <tr><td><asp:Literal ID="lblMaxScore" runat="server" /></td><td><asp:Literal ID="litMaxScoreVal" runat="server" /></td></tr>
        <tr><td><asp:Literal ID="lblWeight" runat="server" /></td><td><asp:Literal ID="litWeightVal" runat="server" /></td></tr>
    </table>
</asp:Content>
