<%@ Page Language="C#" Inherits="BridaNix.MRS.Content.frmNewsItem" CodeBehind="frmNewsItem.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="cc" Namespace="BridaNix.MRS.Content.Controls" Assembly="BridaNix.MRS" %>
<%@ Register TagPrefix="uc" TagName="ChooseBrandsList" Src="~/UserControls/ChooseBrandsList.ascx" %>
<%@ Register TagPrefix="uc" TagName="DeleteConfirmation" Src="~/UserControls/DeleteConfirmation.ascx" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveButton_Click" />
    <ev:ButtonBarIcon ID="DeleteIcon" runat="server" ResourceIDGlobal="ButtonBar_Delete" />
    <ev:ButtonBarIcon ID="AddTranslationIcon" runat="server" ResourceIDGlobal="ButtonBar_AddTranslation" />
    <ev:ButtonBarDeleteIcon ID="DeleteTranslationIcon" runat="server" ResourceIDGlobal="ButtonBar_DeleteTranslation" HyperGridControl="HyperGridTranslations" OnClick="DeleteTranslationIcon_Click" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server" SelectedIndex="0">
        <Tabs>
            <telerik:RadTab ID="tabCompose" runat="server" Text="@Compose" />
            <telerik:RadTab ID="tabOptions" runat="server" Text="@Options" />
            <telerik:RadTab ID="tabStats" runat="server" Text="@Statistics" />
            <telerik:RadTab ID="tabBranding" runat="server" Text="@Brands" />
            <telerik:RadTab ID="tabTranslations" runat="server" Text="@Translations" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="GenericWindow" runat="server" />
        </Windows>
    </telerik:RadWindowManager>
    <uc:DeleteConfirmation ID="DC1" runat="server" />
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageViewCompose" runat="server">
            <div><ev:GlobalizedLabel ID="GlobalizedLabel2" runat="server" ResourceIDGlobal="@Subject" /> <evv:VTextBox ID="SubjectBox" runat="server" /></div>
            <div><ev:GlobalizedLabel ID="GlobalizedLabel3" runat="server" ResourceIDGlobal="@Language" /> <asp:DropDownList ID="lstLanguage" runat="server" /></div>
            <div><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@EventDate" /> <telerik:RadDateTimePicker ID="EventDatePicker" runat="server" /></div>
            <div><ev:GlobalizedLabel ID="SummaryLabel" runat="server" ResourceIDGlobal="@Summary" /> <evv:VTextBox ID="SummaryTextBox" runat="server" TextMode="MultiLine" /></div>
            <asp:TextBox ID="txtResponseBodyPlain" runat="server" TextMode="MultiLine" />
            <telerik:RadEditor ID="RadText" runat="server" />
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewOptions" runat="server">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="HCSC1" runat="server">
                        <hc:CheckBoxSetting ID="chkPrivate" runat="server" CheckBoxResourceID="@MarkAsPrivate" />
                        <hc:CheckBoxSetting ID="chkDraft" runat="server" CheckBoxResourceID="@MarkAsDraft" />
                        <hc:CheckBoxSetting ID="chkNeedsReview" runat="server" CheckBoxResourceID="@MarkAsNeedsReview" />
                        <hc:SettingsHeader ID="txtNeedsAttnNote" runat="server" LabelResourceID="@ToClearNeedsAttentionFlag" Mode="RegularText" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewStats" runat="server">
            <asp:UpdatePanel ID="UpdatePanel3" runat="server">
                <ContentTemplate>
                    <cc:NewsStatisticsPanel ID="NewsStatisticsPanel1" runat="server" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewBranding" runat="server">
            <uc:ChooseBrandsList ID="BrandList" runat="server" />
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewTranslations" runat="server">
            <asp:UpdatePanel ID="UpdatePanel4" runat="server">
                <ContentTemplate>
                    <asp:Panel ID="TranslationAlreadyLinkedPanel" runat="server">
                        <hc:SettingsContainer ID="SettingsContainer4" runat="server">
                            <hc:TextSetting ID="txtAlreadyLinked" runat="server" ReadOnly="true" />
                        </hc:SettingsContainer>
                    </asp:Panel>
                    <asp:Panel ID="TranslationCanBeLinkedPanel" runat="server">
                        <hc:HyperGrid ID="HyperGridTranslations" runat="server" />
                    </asp:Panel>
                    <asp:HiddenField ID="TranslationToAddField" runat="server" />
                    <asp:LinkButton ID="RefreshHiddenField" runat="server" OnClick="RefreshHiddenField_Click" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
