<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmSurvey" CodeBehind="frmSurvey.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <asp:UpdatePanel ID="ButtonUpdatePanel" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" />
            <ev:ButtonBarIcon ID="PreviewIcon" runat="server" ResourceIDGlobal="@Preview" ClientSideScriptOnClick="SurveyPreview()" />
            <div id="GridButtons">
                <ev:ButtonBarIcon ID="AddQuestionIcon" runat="server" ResourceIDGlobal="@AddQuestion" />
                <ev:ButtonBarEditIcon ID="EditQuestionIcon" runat="server" HyperGridControl="QuestionsGrid" />
                <ev:ButtonBarDeleteIcon ID="DeleteQuestionIcon" runat="server" HyperGridControl="QuestionsGrid" />
            </div>
            <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="MainTabStrip" runat="server">
        <Tabs>
            <telerik:RadTab ID="OptionsTab" Text="@Options" />
            <telerik:RadTab ID="QuestionsTab" Text="@Questions" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MainMultiPage" runat="server">
        <telerik:RadPageView ID="OptionsPageView" runat="server">
            <hc:SettingsContainer ID="OptionsSettingsContainer" runat="server">
                <hc:TextSetting ID="NameSetting" runat="server" LabelResourceID="SurveyName" />
                <hc:MultiLineTextSettingEx ID="HeaderTextSetting" runat="server" LabelResourceID="HeaderText" />
                <hc:MultiLineTextSettingEx ID="ThankYouTextSetting" runat="server" LabelResourceID="ThankYouText" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="QuestionsPageView" runat="server">
            <asp:UpdatePanel ID="QuestionsGridUpdatePanel" runat="server">
                <ContentTemplate>
                    <asp:LinkButton ID="RefreshLink" runat="server" />
                    <asp:LinkButton ID="MoveLink" runat="server" />
                    <ev:HyperContextMenu ID="QuestionGridMenu" runat="server" />
                    <hc:HyperGrid ID="QuestionsGrid" runat="server" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
