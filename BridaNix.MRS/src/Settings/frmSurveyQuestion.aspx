<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmSurveyQuestion" CodeBehind="frmSurveyQuestion.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <asp:UpdatePanel ID="MainUpdatePanel" runat="server">
        <ContentTemplate>
            <hc:SettingsContainer ID="Settings2" runat="server">
                <hc:DropDownSetting ID="QuestionTypeDropDown" runat="server" LabelResourceID="~Settings.frmSurvey_QuestionType" AutoPostBack="true" />
            </hc:SettingsContainer>
            <asp:PlaceHolder ID="QuestionEditorPlaceHolder" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
